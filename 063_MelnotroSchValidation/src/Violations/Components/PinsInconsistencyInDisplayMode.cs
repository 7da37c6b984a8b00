/*
 * Violation for a design item whose pin count in an alternate display mode differs from the
 * expected count. The error kind decides whether the pins are reported as extra or missing. The
 * first occurrence supplies the mode name and the document path, and all occurrences are affected.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Utils;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class PinsInconsistencyInDisplayMode : BaseViolation
    {
        /// <summary>
        /// Printed as given, with no sign handling in the message.
        /// </summary>
        readonly int pinsCountDifference;
        readonly string designItemId;
        /// <summary>
        /// Passed with the first occurrence's SchData to look up the mode's display name.
        /// </summary>
        readonly byte alternateModeIndex;
        readonly IReadOnlyList<Part> occurrences;

		public PinsInconsistencyInDisplayMode(TErrorKind errorKind, 
			int pinsCountDifference,
			string designItemId,
			byte alternateModeIndex, 
			IReadOnlyList<Part> occurrences) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
        {
            this.pinsCountDifference = pinsCountDifference;
            this.designItemId = designItemId;
            this.alternateModeIndex = alternateModeIndex;
            this.occurrences = occurrences;
        }

        public override string Description()
        {
            // Only erPartInconsistentNumPinsMode reads "extra"; every other kind reads "missing".
            var operationString = (ErrorKind == TErrorKind.erPartInconsistentNumPinsMode) ? "extra" : "missing";
            var altModeName = PartUtils.GetAlternateName(this.alternateModeIndex, occurrences.First().SchData);
            // For example, a difference of 2 with that kind gives "2 extra pins in <mode name> of
            // design item <id>.".
            return string.Format("{0} {1} pins in {2} of design item {3}.", 
                this.pinsCountDifference, 
                operationString,
                altModeName,
                this.designItemId);
        }

        public override string DocumentPath()
        {
            // occurrences must be non-empty here and in Description, because First throws on an
            // empty list.
            return this.occurrences.First().GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                return this.occurrences;
            }
        }
    }
}
