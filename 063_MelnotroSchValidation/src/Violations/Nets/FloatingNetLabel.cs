/*
 * Reports a net label that is not attached to anything. The message is made from the label's text
 * and its location, formatted in the schematic's display units and wrapped in parentheses. Its
 * schematic file is the document path, and the label is the only affected object.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class FloatingNetLabel : BaseViolation
    {
        private readonly NetLabel netLabel;

        public FloatingNetLabel(NetLabel netLabel)
            : base(TErrorKind.FloatingNetLabel, TConnectionCode.Link)
        {
            this.netLabel = netLabel;
        }

        public override string Description()
        {
            var location = GetLocationInCorrectForm(netLabel.Location, netLabel.GetSchematicDisplaySystem());

            return "Floating Net Label " + netLabel.Text + " at (" + location + ")";
        }

        public override string DocumentPath()
        {
            return netLabel.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { yield return netLabel; }
        }
    }
}
