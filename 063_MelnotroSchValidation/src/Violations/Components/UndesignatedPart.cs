/*
 * Reports a part that lacks a designator, using the fixed error kind erPartParamMissingPartId and
 * the part's descriptor.
 */
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class UndesignatedPart : PartViolationBase
	{
		public UndesignatedPart(Part part) : base(TErrorKind.erPartParamMissingPartId, part)
		{
		}

		public override string Description()
		{
			var part = Part;

			var partName = ObjectsDescriptorsUtils.GetPartDescriptor(part);

		    // The descriptor is appended directly after the fixed prefix.
		    return "Un-Designated Part " + partName ;
        }
    }
}
