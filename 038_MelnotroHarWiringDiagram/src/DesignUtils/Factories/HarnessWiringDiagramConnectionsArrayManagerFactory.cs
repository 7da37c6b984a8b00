/*
 * Chooses the connections array manager for a wiring diagram. It returns a real manager when the
 * data object's owner is an ISchHarnessWiringDiagram, and a shared no-op instance otherwise.
 */
using Melnotro.Har.WiringDiagram.DesignUtils.EmptyImplementations;
using Melnotro.Har.WiringDiagram.DesignUtils.Interfaces;
using Melnotro.Har.WiringDiagram.Design;
using SCHInterfaces;

namespace Melnotro.Har.WiringDiagram.DesignUtils.Factories
{
    public static class HarnessWiringDiagramConnectionsArrayManagerFactory
    {
        /// <summary>
        /// One stateless empty manager is shared by all diagrams, because its methods do nothing.
        /// </summary>
        private static readonly HarnessWiringDiagramConnectionsArrayManagerEmpty EmptyManager =
            new HarnessWiringDiagramConnectionsArrayManagerEmpty();

        public static IHarnessWiringDiagramConnectionsArrayManager CreateManager(HarnessWiringDiagram wiringDiagram)
        {
            // The as-cast gives null both when GetOwner returns null and when the owner is another
            // type; either way the empty manager is returned.
            var owner = wiringDiagram.DataObject.GetOwner() as ISchHarnessWiringDiagram;
            if (owner != null)
                return new HarnessWiringDiagramConnectionsArrayManager(wiringDiagram);
            return EmptyManager;
        }
    }
}
