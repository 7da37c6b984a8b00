// Stand-in for the host's Melnotro.Edp.Classes.Utils.SafeInterfaceListExtensions: typed reading of the host's interface lists.
using System.Collections.Generic;
using RT_SafeInterfaceList;

namespace Melnotro.Edp.Classes.Utils
{
    public static class SafeInterfaceListExtensions
    {
        /// <summary>The items of type T, in list order.</summary>
        public static IEnumerable<T> GetItems<T>(this ISafeInterfaceList list) => RT_SafeInterfaceList.SafeInterfaceList.GetItems<T>(list);
    }
}
