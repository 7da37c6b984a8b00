/*
 * Compares PCB tracks, identifying each by its layer and both endpoints and comparing width plus
 * the start and end points.
 */
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Pcb.Comparison
{
    internal class PcbTrackComparer<TObj> : PcbObjectComparer<TObj> where TObj : RT_PCB.IPCB_Track
    {
        public PcbTrackComparer(PcbComparer pcbComparer) : base(pcbComparer)
        {
        }
        
        /// <summary>
        /// The id depends on endpoint order, so a track with swapped start and end gets a different
        /// id.
        /// </summary>
        protected override string GetUniqueId(TObj obj) => 
            $"{obj.GetState_Layer()};{obj.GetState_X1()};{obj.GetState_Y1()};{obj.GetState_X2()};{obj.GetState_Y2()}";
        
        protected override string GetKind(TObj obj) => "Track";

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            // Width is compared raw, with no size converter.
            RegisterProperty("Width", obj => obj.GetState_Width());
            RegisterProperty("Start", obj => new CoordPoint(obj.GetState_X1(), obj.GetState_Y1()), converter: PcbCoordPointConverter);
            RegisterProperty("End", obj => new CoordPoint(obj.GetState_X2(), obj.GetState_Y2()), converter: PcbCoordPointConverter);
        }
    }
}
