/*
 * Orders BaseAdapter objects as net items by narrowing both to NetItemAdapter and passing them to
 * the static NetItemAdapter.Compare, so this type adds no ordering rule of its own. Because the
 * constructor is private, Instance is the single shared comparer, and it keeps no state between
 * calls.
 */
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Adapters.Comparators
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      NetItemAdaptersComparator
    // ----------------------------------------------------------------------------
    public class NetItemAdaptersComparator : IComparer<BaseAdapter>
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Instance of NetItemAdaptersComparator
        // ------------------------------------------------------------------------
        public static NetItemAdaptersComparator Instance { get; } = new NetItemAdaptersComparator();

        // ------------------------------------------------------------------------
        //   Summary:
        //      The result of comparision of 2 BaseAdapter-s
        // ------------------------------------------------------------------------
        public int Compare(BaseAdapter obj1, BaseAdapter obj2)
        {
            // Either argument that is null or not a NetItemAdapter arrives at
            // NetItemAdapter.Compare as null, because of the as casts.
            return Compare(obj1 as NetItemAdapter, obj2 as NetItemAdapter);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      The result of comparision of 2 NetItemAdapter-s
        // ------------------------------------------------------------------------
        public int Compare(NetItemAdapter netItem1, NetItemAdapter netItem2)
        {
            // This typed overload does the comparison; the BaseAdapter overload only narrows its
            // arguments and forwards them here.
            return NetItemAdapter.Compare(netItem1, netItem2);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of NetItemAdaptersComparator
        // ------------------------------------------------------------------------
        private NetItemAdaptersComparator()
        {
        }
    }
}
