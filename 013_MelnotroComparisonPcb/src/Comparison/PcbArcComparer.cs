/*
 * Compares two PCB arcs. An arc's identity string joins its layer, center X and Y, radius, and
 * start and end angles, each separated by a semicolon. On top of the base properties, it registers
 * line width, center and both angles for comparison. The center and angles are formatted through
 * the PCB point and angle converters.
 */
using System;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Pcb.Converters;

namespace Melnotro.Comparison.Pcb.Comparison
{
    class PcbArcComparer<TObj> :
        PcbObjectComparer<TObj>
        where TObj : RT_PCB.IPCB_Arc
    {
        public PcbArcComparer(PcbComparer pcbComparer)
            : base(pcbComparer)
        {
        }

        protected override string GetUniqueId(TObj obj)
        {
            // Math.Round turns the angles into whole numbers, so small fractional drift gives the
            // same string: start angles 44.6 and 45.4 both become 45.
            return string.Format("{0};{1};{2};{3};{4};{5}",
                obj.GetState_Layer(), 
                obj.GetState_CenterX(),
                obj.GetState_CenterY(),
                obj.GetState_Radius(),
                Math.Round(obj.GetState_StartAngle()),
                Math.Round(obj.GetState_EndAngle()));
        }

        protected override string GetKind(TObj obj)
        {
            return "Arc";
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("Width", obj => obj.GetState_LineWidth());
            RegisterProperty("Center", obj => new CoordPoint(obj.GetState_CenterX(), obj.GetState_CenterY()), null, PcbCoordPointConverter);
            RegisterProperty("StartAngle", obj => obj.GetState_StartAngle(), null, PcbAngleConverter);
            RegisterProperty("EndAngle", obj => obj.GetState_EndAngle(), null, PcbAngleConverter);
        }
    }
}
