/*
 * Reports that one designator is shared by several components, holding the caller's list of part
 * infos as given. The message shows only the designator and the document path comes from the first
 * entry's part. The affected objects expand every entry into its sub-parts, so each sub-part is
 * highlighted.
 */
using System.Collections.Generic;
using System.Linq;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class DuplicateComponentDesignator : BaseViolation
    {
        private readonly string designator;
        private readonly List<IPartInfo> parts;

        public DuplicateComponentDesignator(TErrorKind errorKind, string designator, List<IPartInfo> partsList)
            : base(errorKind, TConnectionCode.Link)
        {
            this.designator = designator;
            this.parts = partsList;
        }

        public override string Description()
        {
            return "Duplicate Component Designators " + designator;
        }

        public override string DocumentPath()
        {
            return parts[0].Part.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                return parts.SelectMany(part => part.GetSubParts()).Select(info => info.Part);
            }
        }
    }
}
