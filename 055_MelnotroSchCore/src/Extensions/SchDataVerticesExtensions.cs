using rt_basic;
using RT_SchDataModel;

namespace Melnotro.Sch.Core.Extensions
{
    /// <summary>
    /// Reads a wire's vertices as data-model locations.
    /// </summary>
    public static class SchDataVerticesExtensions
    {
        public static IEnumerable<TLocation> GetPoints(this ISchDataVertices vertices)
        {
            for (var i = 1; i <= vertices.Count(); i++)
                yield return vertices.GetLocation(i);
        }
    }
}
