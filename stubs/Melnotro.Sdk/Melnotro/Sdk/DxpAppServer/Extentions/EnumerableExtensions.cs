// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Extentions.EnumerableExtensions: sequences split into chunks.
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sdk.DxpAppServer.Extentions
{
    public static class EnumerableExtensions
    {
        /// <summary>Consecutive chunks of at most size items; the last one may be shorter.</summary>
        public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> source, int size)
        {
            var chunk = new List<T>(size);
            foreach (var item in source)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk.ToArray();
                    chunk.Clear();
                }
            }

            if (chunk.Any())
            {
                yield return chunk.ToArray();
            }
        }
    }
}
