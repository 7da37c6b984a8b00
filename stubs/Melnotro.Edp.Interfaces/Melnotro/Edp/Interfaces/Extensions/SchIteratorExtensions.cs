// Stand-in for the host's Melnotro.Edp.Interfaces.Extensions iterator helpers: a schematic iterator read as a sequence.
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Edp.Interfaces.Extensions
{
    public static class SchIteratorExtensions
    {
        /// <summary>The objects the iterator yields, those of type T only, in order.</summary>
        public static IEnumerable<T> GetSchObjects<T>(this ISch_Iterator iterator) where T : class
        {
            for (var item = iterator.FirstSchObject(); item != null; item = iterator.NextSchObject())
            {
                if (item is T typed)
                {
                    yield return typed;
                }
            }
        }
    }
}
