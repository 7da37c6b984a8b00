/*
 * Lists every declared value of enum type T, typed as T rather than as object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimModel.Infrastructure
{
    public static class EnumUtils<T> where T : struct
    {
        public static IEnumerable<T> GetValues()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
