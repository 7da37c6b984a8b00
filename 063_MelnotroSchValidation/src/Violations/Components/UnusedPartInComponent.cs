/*
 * Violation for a component with sub-parts that are never used. The first sub-part's part supplies
 * the descriptor and the document path, each missing id is listed in parentheses, and every
 * sub-part's part is affected.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class UnusedPartInComponent : BaseViolation
    {
        private readonly IList<PartInfo> subParts;
        private readonly List<int> missingSubPartsIds;

		public UnusedPartInComponent(TErrorKind errorKind, IList<PartInfo> subParts, List<int> missingSubPartsIds) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
		{
            this.subParts = subParts;
            this.missingSubPartsIds = missingSubPartsIds;
        }

        public override string Description()
        {
            // subParts must be non-empty, because index 0 also feeds DocumentPath.
            var componentDescriptor = ObjectsDescriptorsUtils.GetComponentDescriptor(this.subParts[0].Part);
            // Each id is wrapped in parentheses before joining. For example, [2, 3] becomes "(2)"
            // and "(3)" joined with AndSeparator, in the given order with no sorting.
            var missingIdsInBrackets = GetMultipleValuesString(this.missingSubPartsIds.Select(missingSubPartId => string.Format("({0})", missingSubPartId)), AndSeparator);

            return $"{componentDescriptor} has unused sub-part(s) {missingIdsInBrackets}.";
        }

        public override string DocumentPath()
        {
            return this.subParts[0].Part.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // Projects each PartInfo to its Part; the projection is re-evaluated on each
                // enumeration.
                return this.subParts.Select(subPart => subPart.Part);
            }
        }
    }
}
