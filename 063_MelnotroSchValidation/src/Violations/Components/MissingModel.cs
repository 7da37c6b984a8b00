/*
 * Reports that the footprint of one component cannot be found, keyed on a single part info. The
 * message uses the shared component descriptor. The document path and the one affected object both
 * come from the part info's underlying Part.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class MissingModel : BaseViolation
    {
        private readonly IPartInfo partInfo;

        public MissingModel(TErrorKind errorKind, IPartInfo partInfo)
            : base(errorKind, TConnectionCode.Link)
        {
            this.partInfo = partInfo;
        }

        public override string Description()
        {
            return "Footprint of component " + ObjectsDescriptorsUtils.GetComponentDescriptor(partInfo) + " cannot be found";
        }

        public override string DocumentPath()
        {
            return this.partInfo.Part.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { yield return this.partInfo.Part; }
        }
    }
}
