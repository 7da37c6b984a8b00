using System;
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>Reads the child objects of schematic data containers.</summary>
    public static class CompilationDataUtils
    {
        /// <summary>The children of the given type that pass the filter, in container order.</summary>
        public static IEnumerable<T> GetObjects<T>(int count, Func<int, ISchDataObject> getAt, Func<T, bool> predicate)
        {
            for (int i = 0; i < count; i++)
            {
                if (getAt(i) is T child && predicate(child))
                {
                    yield return child;
                }
            }
        }
    }
}
