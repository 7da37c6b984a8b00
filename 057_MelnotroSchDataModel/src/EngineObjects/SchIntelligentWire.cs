/*
 * Wire type that keeps SchWire's data object and behaviour but sets the auto-wire flag every time
 * defaults are applied.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Wire placed by the automatic router: an ordinary wire whose auto-wire flag is set.
    /// </summary>
    public class SchIntelligentWire : SchWire
    {
        protected SchIntelligentWire(SchDataWire dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// new hides SchWire.Create, so a call through this type builds a SchIntelligentWire.
        /// </summary>
        public new static SchIntelligentWire Create(SchDataWire dataObject)
        {
            var schIntelligentWire = new SchIntelligentWire(dataObject);
            schIntelligentWire.Init();
            return schIntelligentWire;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataWire);
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            // Set after the base defaults, so the flag ends up true whatever the base step set.
            SetState_AutoWire(true);
        }
    }
}
