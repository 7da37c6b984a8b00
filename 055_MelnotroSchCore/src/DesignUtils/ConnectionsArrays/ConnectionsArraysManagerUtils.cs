/*
 * Decides whether a connection point goes into the wire or the bus connections array. Connections
 * are classified by their connection type. Pins are classified by their signal label, their
 * harness type, and what they or their port's other pin connect to.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Rt_Schematic;
using System;

namespace Melnotro.Sch.Core.DesignUtils.ConnectionsArrays
{
    public static class ConnectionsArraysManagerUtils
    {
        /// <summary>
        /// Only eNet connections count as wires. Every other connection type is treated as a bus.
        /// </summary>
        public static ConnectionsArrayType DefineType(Connection connection)
        {
            if (connection.GetConnectionType() == ConnectionType.eNet)
            {
                return ConnectionsArrayType.eWire;
            }
            else
            {
                return ConnectionsArrayType.eBus;
            }
        }

        /// <summary>
        /// Defaults to eWire with Layer2Id.Empty. When dataProvider is null, only the pin's own
        /// label and harness type are checked.
        /// </summary>
        public static ConnectionsArrayType DefineType(PinBase pinBase, Func<Layer2Id, CoreObject> dataProvider, out Layer2Id associatedObjectId)
        {
            ConnectionsArrayType type = ConnectionsArrayType.eWire;
            associatedObjectId = Layer2Id.Empty;
            if (pinBase.Signals.Value.IsBusSignalsLabel() || pinBase.HasDefinedHarnessType(analyzeIfHarnessEntry: true))
            {
                type = ConnectionsArrayType.eBus;
            }
            else if (dataProvider != null)
            {
                // A pin attached to a SignalHarness is a bus, and the harness id is returned so
                // the entry can be tied to it.
                if (pinBase.HasConnection() && dataProvider(pinBase.GetConnectionId()) is SignalHarness)
                {
                    type = ConnectionsArrayType.eBus;
                    associatedObjectId = pinBase.GetConnectionId();
                }
                else if (pinBase.OwnerObject is Port port)
                {
                    var counterpartPin = port.GetPin1().Id == pinBase.Id ? port.GetPin2() : port.GetPin1();
                    if (counterpartPin.HasConnection() && dataProvider(counterpartPin.GetConnectionId()) is SignalHarness)
                    {
                        type = ConnectionsArrayType.eBus;
                        associatedObjectId = counterpartPin.GetConnectionId();
                    }
                }
            }
            return type;
        }
    }
}
