/*
 * Picks the manager for a schematic: a tracking manager when its SchData owner is a sheet,
 * otherwise the no-op one.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces;
using RT_SchDataModel;
using SCHInterfaces;

namespace Melnotro.Sch.Core.DesignUtils.ConnectionsArrays
{
    public static class ConnectionsArraysManagerFactory
    {
        /// <summary>
        /// The no-op manager has no fields, so one shared instance serves every schematic.
        /// </summary>
        private static readonly ConnectionsArraysManagerEmpty EmptyManager = new ConnectionsArraysManagerEmpty();

        public static IConnectionsArraysManager CreateManager(SchematicData schematic)
        {
            if (schematic.SchData.GetOwner() is not ISheet)
            {
                return EmptyManager;
            }
            return new ConnectionsArraysManager(schematic);
        }
    }
}
