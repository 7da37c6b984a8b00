/*
 * Adapts a placement guide line for the real-guide property editor. Its display name, its
 * coordinates and which axes may be edited all come from the wrapped line's orientation.
 * Coordinate writes move the line's origin, keeping the other axis at its current value.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbPlacementGuideLineWrapper : PcbRealPlacementGuideWrapper
    {
        public PcbPlacementGuideLineWrapper(RT_PCB.IPCB_RealPlacementGuide containedObject,
                                            IMeasurementSystemProvider pcbDataObject)
            : base(containedObject, pcbDataObject)
        {
        }

        public PcbPlacementGuideLineWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
            : base(emptyValue, pcbDataObject)
        {
        }

        /// <summary>
        /// A horizontal line cannot have X edited, and a vertical line cannot have Y edited;
        /// diagonal lines allow both. For example, a horizontal line gives IsEditableX false and
        /// IsEditableY true.
        /// </summary>
        public override bool IsEditableX => PlacementGuideLine != null && !PlacementGuideLine.IsHorizontal();

        public override bool IsEditableY => PlacementGuideLine != null && !PlacementGuideLine.IsVertical();

        public bool IsHorizontal => PlacementGuideLine?.IsHorizontal() == true;

        public bool IsVertical => PlacementGuideLine?.IsVertical() == true;

        /// <summary>
        /// Orientations are checked in a fixed order, and the first match supplies the name; a line
        /// that matches none of them gets an empty name.
        /// </summary>
        protected override string GetName()
        {
            if (PlacementGuideLine == null) return string.Empty;

            if (PlacementGuideLine.IsHorizontal()) return "Horizontal";
            if (PlacementGuideLine.IsVertical()) return "Vertical";
            if (PlacementGuideLine.IsPlus45Degrees()) return "+45 Degrees";
            if (PlacementGuideLine.IsMinus45Degrees()) return "-45 Degrees";

            return string.Empty;
        }

        protected override int GetX() => PlacementGuideLine?.GetProperty_X() ?? 0;
        /// <summary>
        /// MoveOriginTo needs both coordinates, so the unchanged axis is read back through GetY or
        /// GetX before the move.
        /// </summary>
        protected override void SetX(int value) => PlacementGuideLine?.MoveOriginTo(value, GetY());

        protected override int GetY() => PlacementGuideLine?.GetProperty_Y() ?? 0;
        protected override void SetY(int value) => PlacementGuideLine?.MoveOriginTo(GetX(), value);

        private RT_PCB.IPCB_PlacementGuideLine PlacementGuideLine => GetWrappedObject<RT_PCB.IPCB_PlacementGuideLine>();
    }
}
