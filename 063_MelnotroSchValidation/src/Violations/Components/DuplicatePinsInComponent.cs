/*
 * Reports duplicated pins inside one component, from a list of pin infos supplied by the caller.
 * The first pin supplies both the designator shown in the message and the schematic path, so the
 * list must hold at least one pin. Each pin's underlying object is yielded lazily as an affected
 * object.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class DuplicatePinsInComponent : BaseViolation
    {
        private readonly List<PinInfo> pins;

        public DuplicatePinsInComponent(List<PinInfo> pins)
            : base(TErrorKind.DuplicatePinsInComponent, TConnectionCode.Link)
        {
            this.pins = pins;
        }

        public override string Description()
        {
            var designator = pins[0].GetDesignator("-");
            return "Duplicate pins in component Pin " + designator;
        }

        public override string DocumentPath()
        {
            return pins[0].Value.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                foreach (PinInfo pin in pins)
                {
                    yield return pin.Value;
                }
            }
        }
    }
}
