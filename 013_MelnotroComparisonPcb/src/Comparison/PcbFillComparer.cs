/*
 * Compares PCB fills. A fill is identified by its layer and location joined with semicolons. Its
 * width, length, location and rotation are registered as compared properties, and location and
 * rotation are formatted by the point and angle converters.
 */
using Melnotro.Comparison.Pcb.Converters;

namespace Melnotro.Comparison.Pcb.Comparison
{
    class PcbFillComparer<TObj> :
        PcbObjectComparer<TObj>
        where TObj : RT_PCB.IPCB_Fill
    {
        public PcbFillComparer(PcbComparer pcbComparer)
            : base(pcbComparer)
        {
        }

        protected override string GetUniqueId(TObj obj)
        {
            // Fills at the same location on the same layer get the same id even if they differ in
            // size or rotation; for example, layer, X and Y of L, 100 and 200 give "L;100;200".
            return string.Format("{0};{1};{2}",
                obj.GetState_Layer(), 
                obj.GetState_LocationX(),
                obj.GetState_LocationY());
        }

        protected override string GetKind(TObj obj)
        {
            return "Fill";
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("Width", obj => obj.GetState_Width());
            RegisterProperty("Length", obj => obj.GetState_Length());
            RegisterProperty("Location", obj => new CoordPoint(obj.GetState_LocationX(), obj.GetState_LocationY()), null, PcbCoordPointConverter);
            RegisterProperty("Rotation", obj => obj.GetState_Rotation(), null, PcbAngleConverter);
        }
    }
}
