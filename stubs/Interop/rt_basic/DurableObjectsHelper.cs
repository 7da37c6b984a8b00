// Stand-in for the host SDK's rt_basic.DurableObjectsHelper: interface lists built from and merged with managed sequences.
using System.Collections.Generic;
using System.Linq;

namespace rt_basic
{
    public static class DurableObjectsHelper
    {
        public static IInterfaceList EnumItemDescToInterfaceList(IEnumerable<string> itemGuids) => new InterfaceList(itemGuids);

        public static IInterfaceList ToIInterfaceList(IInterfaceList list) => list;

        public static IInterfaceList CreateInterfaceList() => new InterfaceList(new object[0]);

        /// <summary>The items of the first list, then those of the second that the first lacks.</summary>
        public static IInterfaceList MergeInterfaceList(IInterfaceList first, IInterfaceList second) =>
            new InterfaceList(Enumerate(first).Concat(Enumerate(second)).Distinct());

        internal static IEnumerable<object> Enumerate(IInterfaceList list)
        {
            for (var i = 0; i < (list?.GetCount() ?? 0); i++)
            {
                yield return list.GetItem(i);
            }
        }
    }
}
