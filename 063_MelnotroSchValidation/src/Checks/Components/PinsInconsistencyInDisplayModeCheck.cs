/*
 * Tracks each design item in each non-zero display mode and source library, checks the pin
 * consistency of its alternate shape once, and collects every part that uses an inconsistent one.
 * Finish then reports one violation per inconsistent item and mode. Visit(ProjectData) stores the
 * project that Finish needs for suppression info, so it has to run before Finish. The first part
 * seen for an ID triggers CheckConsistencyOfAlternateMode. Later parts with the same ID are
 * appended only when that ID already has an entry in inconsistentDesignItemsInAlternateModes.
 */
using System;
using System.Collections.Generic;

using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Components;

using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    /// <summary>
    /// Checks if the number of pins of alternate shapes of the same design item is consistent.
    /// </summary>
    // Corresponds to RT_Session.bgit_AddPinsInconsistencyInDisplayMode.
    public partial class PinsInconsistencyInDisplayModeCheck : SchematicViolationCheck
    {
        /// <summary>
        /// Set by Visit(ProjectData); Finish passes it to GetNoErcInfoAll.
        /// </summary>
        private ProjectData project;

        /// <summary>
        /// HashSet.Add returns true only for the first part of an ID, which is how Visit decides to
        /// run the consistency check once per ID.
        /// </summary>
        private readonly HashSet<DesignItemInAlternateModeId> processedDesignItemsInAlternateModesIds =
            new HashSet<DesignItemInAlternateModeId>();

        /// <summary>
        /// Holds only IDs found inconsistent, each with the parts that use it.
        /// </summary>
        private readonly Dictionary<DesignItemInAlternateModeId, InconsistentDesignItemInAlternateMode>
            inconsistentDesignItemsInAlternateModes =
                new Dictionary<
                    DesignItemInAlternateModeId, InconsistentDesignItemInAlternateMode>();

        // Corresponds to RT_Erc.MF_ErcInit for reserved value TYPE_TEST_DIFF_PIN_NUM_PINS.

        // One violation for each inconsistent design item and corresponding alternate mode, so one violation for each
        // {design item ID, alternate mode index} when parts are dynamically reported.
        public PinsInconsistencyInDisplayModeCheck() : base(
            new TErrorKind[] { TErrorKind.TYPE_TEST_DIFF_PIN_NUM_PINS, TErrorKind.TYPE_TEST_DIFF_PIN_NUM_PINS_MULTIPART }
        )
        {
        }

        public override void Visit(ProjectData project) => this.project = project;

        public override void Visit(Part part)
        {
            // Parts in display mode 0 are not checked; only other modes are compared.
            if (part.DisplayMode == 0)
            {
                return;
            }

            ISchDataComponent schData = part.SchData;

            var id = new DesignItemInAlternateModeId(
                schData.GetDesignItemId(),
                part.DisplayMode,
                schData.GetSourceLibraryName());

            if (processedDesignItemsInAlternateModesIds.Add(id))
            {
                // Not yet processed.
                CheckConsistencyOfAlternateMode(part, schData, id);
                return;
            }

            // Parts of an ID with no entry here add nothing, so only occurrences of inconsistent
            // IDs are gathered.
            if (inconsistentDesignItemsInAlternateModes.TryGetValue(id, out var inconsistentDesignItem))
            {
                // Found inconsistent design item, add occurrence.
                inconsistentDesignItem.Occurrences.Add(part);
            }
        }

        public override void Finish()
        {
            // Each entry becomes one violation with its own error kind (one of the two kinds this
            // check registers) and pin count difference, and suppression considers all its
            // occurrences.
            foreach (InconsistentDesignItemInAlternateMode inconsistentDesignItem in
                     inconsistentDesignItemsInAlternateModes.Values)
            {
                DesignItemInAlternateModeId id = inconsistentDesignItem.Id;
                List<Part> occurrences = inconsistentDesignItem.Occurrences;

                AddViolation(
                    new PinsInconsistencyInDisplayMode(
                        inconsistentDesignItem.ErrorKind,
                        inconsistentDesignItem.PinsCountDifference,
                        id.DesignItemId,
                        id.AlternateModeIndex,
                        occurrences),
                    GetNoErcInfoAll(occurrences, project));
            }
        }

        /// <summary>
        /// Identifies a design item in one alternate mode from one library, with both names
        /// compared without case.
        /// </summary>
        private struct DesignItemInAlternateModeId : IEquatable<DesignItemInAlternateModeId>
        {
            public string DesignItemId { get; }

            public byte AlternateModeIndex { get; }

            private readonly string sourceLibraryName;

            public DesignItemInAlternateModeId(string designItemId, byte alternateModeIndex, string sourceLibraryName)
            {
                // Null names become empty strings, so Equals and GetHashCode do not dereference
                // null for constructed IDs.
                this.DesignItemId = designItemId ?? string.Empty;
                this.AlternateModeIndex = alternateModeIndex;
                this.sourceLibraryName = sourceLibraryName ?? string.Empty;
            }

            public override bool Equals(object obj) =>
                obj is DesignItemInAlternateModeId id && Equals(id);

            /// <summary>
            /// Names match regardless of case, so ID "Abc" from library "L" in mode 2 equals "ABC"
            /// from "l" in mode 2.
            /// </summary>
            public bool Equals(DesignItemInAlternateModeId other) =>
                this.DesignItemId.Equals(other.DesignItemId, StringComparison.OrdinalIgnoreCase)
                && AlternateModeIndex == other.AlternateModeIndex
                && this.sourceLibraryName.Equals(other.sourceLibraryName, StringComparison.OrdinalIgnoreCase);

            /// <summary>
            /// The library name is left out of the hash, which is consistent with Equals because
            /// equal IDs still hash alike; IDs that differ only by library simply share a bucket.
            /// </summary>
            public override int GetHashCode()
            {
                // Unchecked lets the multiplications wrap on overflow instead of throwing; for ID
                // "X" in mode 2 the result is (19 * 31 + hash("X")) * 31 + 2.
                unchecked
                {
                    // Corresponds hashing to MD_GetString and MD_CombineHashCodes.
                    int hash = 19;
                    hash = hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(DesignItemId);
                    hash = hash * 31 + AlternateModeIndex;
                    return hash;
                }
            }
        }

        /// <summary>
        /// Records one inconsistent ID with its error kind, the pin count difference and every part
        /// that uses it; Occurrences starts empty.
        /// </summary>
        private class InconsistentDesignItemInAlternateMode
        {
            public DesignItemInAlternateModeId Id { get; }

            public TErrorKind ErrorKind { get; }

            public List<Part> Occurrences { get; } = new List<Part>();

            public int PinsCountDifference { get; }

            public InconsistentDesignItemInAlternateMode(
                DesignItemInAlternateModeId id,
                TErrorKind errorKind,
                int pinsCountDifference)
            {
                this.Id = id;
                this.ErrorKind = errorKind;
                this.PinsCountDifference = pinsCountDifference;
            }
        }
    }
}
