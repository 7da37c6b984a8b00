/*
 * A harness component that extends SchDataComponent with one extra string, the wiring diagram
 * origin unique id, which is kept empty rather than null and is carried over when fields are
 * copied to another harness component.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    internal class SchDataHarnessComponent : SchDataComponent, Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessComponent
    {
        public SchDataHarnessComponent(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public SchDataHarnessComponent(SchDataComponent dataComponent) : base(dataComponent)
        {
        }

        /// <summary>
        /// The unique id of the wiring diagram component this layout component stands for; empty
        /// when it has none.
        /// </summary>
        public string GetWiringDiagramOriginUniqueId() => wiringDiagramOriginUniqueId;

        /// <summary>
        /// A null value is stored as an empty string, so the getter never returns null.
        /// </summary>
        public void SetWiringDiagramOriginUniqueId(string value) => wiringDiagramOriginUniqueId = value ?? string.Empty;

        public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
        {
            base.CopyFieldsTo(argDataObject);
            // Only harness component targets receive the origin id; any other target gets just the
            // base fields.
            if (argDataObject is SchDataHarnessComponent target)
            {
                target.wiringDiagramOriginUniqueId = wiringDiagramOriginUniqueId;
            }
        }

        private string wiringDiagramOriginUniqueId = string.Empty;
    }
}
