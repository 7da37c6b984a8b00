/*
 * Reduces a set of validation conclusions to two flags: whether any warning was found and whether
 * any error was found.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.UI.ViewModels
{
    /// <summary>The brief of a document's validation: whether it found warnings or errors.</summary>
    public class DocumentValidationResultsViewModel : IValidationResult
    {
        public DocumentValidationResultsViewModel(IEnumerable<IValidationConclusion> conclusions)
        {
            // A null sequence counts as empty, which leaves both flags false. The kinds are
            // gathered into a list once, so the input is enumerated a single time; one Warning and
            // one Error give true for both flags.
            var kinds = (conclusions ?? Enumerable.Empty<IValidationConclusion>()).Select(c => c.Kind).ToList();
            HasWarnings = kinds.Contains(ConclusionKind.Warning);
            HasErrors = kinds.Contains(ConclusionKind.Error);
        }

        public bool HasWarnings { get; }

        public bool HasErrors { get; }
    }
}
