/*
 * Orders BaseAdapter objects as nets by narrowing both to NetAdapter and passing them to the
 * static NetAdapter.Compare, so the ordering rules live in NetAdapter and this type only fits them
 * to IComparer<BaseAdapter>. The constructor is private, so the shared Instance is the only
 * object, and it holds no state.
 */
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Adapters.Comparators
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      NetAdaptersComparator
    // ----------------------------------------------------------------------------
    public class NetAdaptersComparator : IComparer<BaseAdapter>
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Instance of NetAdaptersComparator
        // ------------------------------------------------------------------------
        public static NetAdaptersComparator Instance { get; } = new NetAdaptersComparator();

        // ------------------------------------------------------------------------
        //   Summary:
        //      The result of comparision of 2 BaseAdapter-s
        // ------------------------------------------------------------------------
        public int Compare(BaseAdapter obj1, BaseAdapter obj2)
        {
            // The as casts turn any argument that is null or not a NetAdapter into null before it
            // reaches NetAdapter.Compare.
            return Compare(obj1 as NetAdapter, obj2 as NetAdapter);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      The result of comparision of 2 NetAdapter-s
        // ------------------------------------------------------------------------
        public int Compare(NetAdapter net1, NetAdapter net2)
        {
            // Callers that already hold two nets can use this overload directly and skip the
            // casts.
            return NetAdapter.Compare(net1, net2);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of NetAdaptersComparator
        // ------------------------------------------------------------------------
        private NetAdaptersComparator()
        {
        }
    }
}
