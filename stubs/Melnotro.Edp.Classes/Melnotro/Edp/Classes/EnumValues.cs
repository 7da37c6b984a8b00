// Stand-in for the host's Melnotro.Edp.Classes.EnumValues: the values of an enum type.
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Edp.Classes
{
    public static class EnumValues
    {
        public static IEnumerable<T> Enumerate<T>() => System.Enum.GetValues(typeof(T)).Cast<T>();

        public static T[] GetExcept<T>(params T[] except) => Enumerate<T>().Except(except).ToArray();

        public static object[] GetAsObjects<T>() => Enumerate<T>().Distinct().Cast<object>().ToArray();

        public static object[] GetAsObjectsExcept<T>(params T[] except) => GetExcept(except).Cast<object>().ToArray();
    }
}
