/*
 * Orders BaseAdapter objects as pins by narrowing both to NetItemPinAdapter and handing them to
 * the static NetItemPinAdapter.Compare, which decides the order. The private constructor leaves
 * Instance as the only comparer, and it carries no state, so one object serves every sort.
 */
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Adapters.Comparators
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      NetItemPinAdaptersComparator
    // ----------------------------------------------------------------------------
    public class NetItemPinAdaptersComparator : IComparer<BaseAdapter>
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Instance of NetItemPinAdaptersComparator
        // ------------------------------------------------------------------------
        public static NetItemPinAdaptersComparator Instance { get; } = new NetItemPinAdaptersComparator();

        // ------------------------------------------------------------------------
        //   Summary:
        //      The result of comparision of 2 BaseAdapter-s
        // ------------------------------------------------------------------------
        public int Compare(BaseAdapter obj1, BaseAdapter obj2)
        {
            // An argument that is not a NetItemPinAdapter, or is null, becomes null through the as
            // cast before the pin comparison runs.
            return Compare(obj1 as NetItemPinAdapter, obj2 as NetItemPinAdapter);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      The result of comparision of 2 NetItemPinAdapter-s
        // ------------------------------------------------------------------------
        public int Compare(NetItemPinAdapter pin1, NetItemPinAdapter pin2)
        {
            // This overload is the entry point for callers that already hold pins, and it is the
            // target of the BaseAdapter overload.
            return NetItemPinAdapter.Compare(pin1, pin2);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of NetItemPinAdaptersComparator
        // ------------------------------------------------------------------------
        private NetItemPinAdaptersComparator()
        {
        }
    }
}
