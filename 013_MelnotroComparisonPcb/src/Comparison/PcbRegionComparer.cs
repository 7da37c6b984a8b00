/*
 * Compares PCB regions, identifying each by its layer and bounding rectangle and comparing name,
 * kind, hole count, main-contour point count and area.
 */
using Basic;

namespace Melnotro.Comparison.Pcb.Comparison
{
    internal class PcbRegionComparer<TObj> : PcbObjectComparer<TObj> where TObj : RT_PCB.IPCB_Region
    {
        public PcbRegionComparer(PcbComparer pcbComparer) : base(pcbComparer)
        {
        }
        
        protected override string GetUniqueId(TObj obj)
        {
            // Example: a region with Left 100, Top 200, Right 300 and Bottom 50 gets
            // "<layer>;100;200;300;50". Two regions sharing a layer and bounding box get the same
            // id, and moving a region changes its id.
            TCoordRect rect = obj.BoundingRectangle();
            return $"{obj.GetState_Layer()};{rect.Left};{rect.Top};{rect.Right};{rect.Bottom}";
        }
        
        protected override string GetKind(TObj obj) => "Region";
        
        
        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            
            RegisterProperty("Name", obj => obj.GetState_Name());
            RegisterProperty("Kind", obj => obj.GetState_Kind().ToString());
            RegisterProperty("HoleCount", obj => obj.GetHoleCount());
            RegisterProperty("PointCount", obj => obj.GetMainContour().GetState_Count());
            RegisterProperty("Area", 
                obj => obj.GetState_Area(), 
                converter: PcbAreaConverter);
        }


    }
}
