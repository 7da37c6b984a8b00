/*
 * Compares PCB pads on top of the common primitive properties. It covers name, location,
 * normalized rotation, shape size and kind, top-layer corner radius, and the paste and solder mask
 * expansions. Shape values are read through casts to IPCB_Pad3 and IPCB_Pad2, so every compared
 * pad must implement those interfaces.
 */
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Pcb.Comparison
{
    internal class PcbPadComparer<TObj> : PcbObjectComparer<TObj> where TObj : RT_PCB.IPCB_Pad
    {
        public PcbPadComparer(PcbComparer pcbComparer) : base(pcbComparer)
        {
        }

        protected override string GetKind(TObj obj) => "Pad";

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("Name", obj => obj.GetState_Name());
            RegisterProperty("Location", 
                obj => new CoordPoint(obj.GetState_XLocation(), obj.GetState_YLocation()),
                converter: PcbCoordPointConverter
            );
            // Rotation is normalized by Helper.NormalizeAngle before it is converted and compared.
            RegisterProperty("Rotation", 
                obj => Helper.NormalizeAngle(obj.GetState_Rotation()),
                converter: PcbAngleConverter);
            RegisterProperty("Shape.SizeX", 
                obj => ((RT_PCB.IPCB_Pad3)obj).GetState_MaxXSignalLayers(),
                converter: PcbSizeConverter
                );
            RegisterProperty("Shape.SizeY", 
                obj => ((RT_PCB.IPCB_Pad3)obj).GetState_MaxYSignalLayers(),
                converter: PcbSizeConverter
                );
            // Kind comes from the top shape only.
            RegisterProperty("Shape.Kind",
                obj => ((RT_PCB.IPCB_Pad3)obj).GetState_TopShape(),
                converter: PcbShapeKindConverter
                );
            // Built once per RegisterProperties call and captured by the corner-radius lambda, so
            // every pad is read on the same top layer.
            PCB.V7_Layer topLayer = new PCB.V7_Layer(RT_PCB.TV6_Layer.eTopLayer);
            RegisterProperty("Shape.CornerRadius", 
                obj => ((RT_PCB.IPCB_Pad2)obj).GetState_CornerRadiusOnLayer(topLayer.Data),
                converter: PcbPercentConverter
                );
            RegisterProperty("Expansion.PasteMask",  
                obj => obj.GetState_PasteMaskExpansion(),
                converter: PcbSizeConverter
                );
            RegisterProperty("Expansion.SolderMask", 
                obj => obj.GetState_SolderMaskExpansion(),
                converter: PcbSizeConverter
                );
        }
    }
}
