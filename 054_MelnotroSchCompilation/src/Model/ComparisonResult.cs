/*
 * Holds the part occurrence ids that were added, updated and removed between two compilations,
 * exactly as the constructor was given them.
 */
using System.Collections.Generic;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Model
{
    /// <summary>The part occurrences (components) that one compilation added, changed and removed against the one before.</summary>
    public class ComparisonResult
    {
        /// <summary>
        /// Stores the three references as they are: no list is copied or checked for null, and the
        /// properties never change after construction.
        /// </summary>
        public ComparisonResult(IReadOnlyList<Layer3Id> addedPartsOccurrencesIds, IReadOnlyList<Layer3Id> updatedPartsOccurrencesIds,
            IReadOnlyList<Layer3Id> removedPartsOccurrencesIds)
        {
            AddedPartsOccurrencesIds = addedPartsOccurrencesIds;
            UpdatedPartsOccurrencesIds = updatedPartsOccurrencesIds;
            RemovedPartsOccurrencesIds = removedPartsOccurrencesIds;
        }

        public IReadOnlyList<Layer3Id> AddedPartsOccurrencesIds { get; }

        public IReadOnlyList<Layer3Id> UpdatedPartsOccurrencesIds { get; }

        public IReadOnlyList<Layer3Id> RemovedPartsOccurrencesIds { get; }
    }
}
