/*
 * Compares PCB vias by location, pad size, and paste and solder mask expansions, identifying each
 * via by its X and Y location alone.
 */
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Pcb.Comparison
{
    internal class PcbViaComparer<TObj> : PcbObjectComparer<TObj> where TObj : RT_PCB.IPCB_Via
    {
        public PcbViaComparer(PcbComparer pcbComparer) : base(pcbComparer)
        {
        }
        
        /// <summary>
        /// The layer is not part of this id, so vias at the same point share an id. A via that
        /// moves gets a new id and cannot pair with its old self through id matching.
        /// </summary>
        protected override string GetUniqueId(TObj obj) => $"{obj.GetState_XLocation()};{obj.GetState_YLocation()}";
        
        protected override string GetKind(TObj obj) => "Via";

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("Location", 
                obj => new CoordPoint(obj.GetState_XLocation(), obj.GetState_YLocation()),
                converter: PcbCoordPointConverter);
            RegisterProperty("Shape.Size", 
                obj => obj.GetState_Size(),
                converter: PcbSizeConverter);
            RegisterProperty("Expansion.PasteMask", 
                obj => obj.GetState_PasteMaskExpansion(),
                converter: PcbSizeConverter);
            RegisterProperty("Expansion.SolderMask", 
                obj => obj.GetState_SolderMaskExpansion(),
                converter: PcbSizeConverter);
        }
    }
}
