using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// The member's Display name, else its name.
        /// </summary>
        public static string GetDisplayValue(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DisplayAttribute>()?.Name ?? value.ToString();
        }
    }

    public static class EnumHelper<T> where T : struct, Enum
    {
        /// <summary>
        /// The members of the enum in declaration order, starting with the given one.
        /// </summary>
        public static IList<T> GetValues(T first)
        {
            var values = ((T[])Enum.GetValues(typeof(T))).ToList();
            values.Remove(first);
            values.Insert(0, first);
            return values;
        }
    }
}
