using RT_PCB;
using RT_PolyShapeUtils_Interfaces;

namespace Melnotro.HealthChecker.NativeAlgorithms
{
    /// <summary>Convert a shape from the RegionKind to corresponding polyutils shape.</summary>
    public interface IRegionShapeToPolyUtilsShapeConverter
    {
        /// <summary>Gets the shape matching the region shape.</summary>
        /// <param name="argRegionShape">The IPCB_RegionShape argument.</param>
        /// <returns>The shape - if not found null is returned</returns>
        IShape ConvertRegionShapeToPolyUtilsShape(IPCB_RegionShape argRegionShape);
    }
}
