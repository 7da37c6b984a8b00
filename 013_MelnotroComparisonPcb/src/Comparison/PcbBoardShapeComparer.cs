/*
 * Compares board outlines. The outline's descriptor string serves as its unique id. After the base
 * properties, it registers X and Y size and area, all formatted through converters that use the
 * context's length unit.
 */
using System.Drawing.Drawing2D;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Pcb.Context;
using Melnotro.Comparison.Pcb.Converters;
using RT_PCB;

namespace Melnotro.Comparison.Pcb.Comparison
{
    class PcbBoardShapeComparer<TObj> :
        PcbObjectComparer<TObj> where TObj : RT_PCB.IPCB_BoardOutline
    {
        public PcbBoardShapeComparer(PcbComparer pcbComparer)
            : base(pcbComparer)
        {
        }

        protected override string GetUniqueId(TObj obj)
        {
            return obj.GetState_DescriptorString();
        }

        protected override string GetKind(TObj obj)
        {
            return "BoardShape";
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            // Both sizes come from Helper, not from the outline object, and share the size
            // converter; the area comes straight from GetState_AreaSize.
            RegisterProperty("SizeX", obj => Helper.GetSizeX(obj), null, PcbSizeConverter);
            RegisterProperty("SizeY", obj => Helper.GetSizeY(obj), null, PcbSizeConverter);
            RegisterProperty("Area", obj => obj.GetState_AreaSize(), null, PcbAreaConverter);
        }
    }
}
