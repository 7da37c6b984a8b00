/*
 * Picks the connections-array manager for a layout drawing from the type of its data object's
 * owner, and falls back to one shared manager that does nothing.
 */
using SCHInterfaces;

using Melnotro.Har.LayoutDrawing.Design;
using Melnotro.Har.LayoutDrawing.DesignUtils.Interfaces;
using Melnotro.Har.LayoutDrawing.DesignUtils.EmptyImplementations;

namespace Melnotro.Har.LayoutDrawing.DesignUtils.Factories
{
    public static class HarnessLayoutDrawingConnectionsArrayManagerFactory
    {
        private static readonly HarnessLayoutDrawingConnectionsArrayManagerEmpty EmptyManager = new HarnessLayoutDrawingConnectionsArrayManagerEmpty();

        public static IHarnessLayoutDrawingConnectionsArrayManager CreateManager(HarnessLayoutDrawing layoutDrawing)
        {
            // Only an owner that is an ISchHarnessLayoutDrawing gets a new working manager; any
            // other owner, including null, gets the shared empty one. A null DataObject throws
            // here.
            if (layoutDrawing.DataObject.GetOwner() is ISchHarnessLayoutDrawing)
                return new HarnessLayoutDrawingConnectionsArrayManager(layoutDrawing);

            return EmptyManager;
        }
    }
}
