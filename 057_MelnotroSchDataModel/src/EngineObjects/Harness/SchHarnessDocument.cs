/*
 * Base for harness document kinds that gives each document three separate connection sets: buses,
 * wires and harness wires. Each ConnectionsArray is created in the constructor with the document
 * as its owner and is exposed only through the IConnectionsArray getters.
 */
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{
    public abstract class SchHarnessDocument : SchDocument, ISchHarnessDocument
    {
        private ConnectionsArray BusConnections
        {
            get;
        }

        private ConnectionsArray WireConnections
        {
            get;
        }

        private ConnectionsArray HarnessWireConnections
        {
            get;
        }

        protected SchHarnessDocument( SchDataDocument dataObject )
            : base( dataObject )
        {
            // Get-only properties can be assigned only here, so the three arrays stay the same for
            // the life of the document.
            BusConnections = new ConnectionsArray( this );
            HarnessWireConnections = new ConnectionsArray( this );
            WireConnections = new ConnectionsArray( this );
        }

        public IConnectionsArray GetState_WireConnections()
            => WireConnections;

        public IConnectionsArray GetState_HarnessWireConnections()
            => HarnessWireConnections;

        public IConnectionsArray GetState_BusConnections()
            => BusConnections;
    }
}
