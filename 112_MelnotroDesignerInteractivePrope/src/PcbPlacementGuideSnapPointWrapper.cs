/*
 * Adapts a placement guide snap point for the real-guide property editor. It always uses the fixed
 * name "Snap Point" and allows both axes to be edited whenever the wrapped point exists.
 * Coordinates are read and written directly through the point's X and Y properties. With no point,
 * reads return 0 and writes do nothing.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbPlacementGuideSnapPointWrapper : PcbRealPlacementGuideWrapper
    {
        public PcbPlacementGuideSnapPointWrapper(RT_PCB.IPCB_RealPlacementGuide containedObject,
                                                 IMeasurementSystemProvider pcbDataObject)
            : base(containedObject, pcbDataObject)
        {
        }

        public PcbPlacementGuideSnapPointWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
            : base(emptyValue, pcbDataObject)
        {
        }

        public override bool IsEditableX => PlacementGuideSnapPoint != null;

        public override bool IsEditableY => PlacementGuideSnapPoint != null;

        protected override string GetName() => "Snap Point";

        protected override int GetX() => PlacementGuideSnapPoint?.GetProperty_X() ?? 0;
        /// <summary>
        /// Each axis is set on its own here, whereas the guide line moves its whole origin to
        /// change a coordinate.
        /// </summary>
        protected override void SetX(int value) => PlacementGuideSnapPoint?.SetProperty_X(value);

        protected override int GetY() => PlacementGuideSnapPoint?.GetProperty_Y() ?? 0;
        protected override void SetY(int value) => PlacementGuideSnapPoint?.SetProperty_Y(value);

        private RT_PCB.IPCB_PlacementGuideSnapPoint PlacementGuideSnapPoint => GetWrappedObject<RT_PCB.IPCB_PlacementGuideSnapPoint>();
    }
}
