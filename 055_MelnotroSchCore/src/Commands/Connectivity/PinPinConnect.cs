/*
 * Joins two pins so they share one connection. ConnectPins first swaps the pins when only the
 * second one has a connection. It then does nothing if both already share a connection, joins pin2
 * to pin1's empty connection, or drops the existing connections and builds a new one. A new empty
 * harness or net is made at pin1's location and both pins are connected through factory commands.
 * The new connection is then registered for auto-connect.
 */
using Melnotro.Sch.Layer2Base.Design;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Utils;

namespace Melnotro.Sch.Core.Commands.Connectivity
{
    public class PinPinConnect : Command
    {
        private readonly Layer2Id pin1Id;
        private readonly Layer2Id pin2Id;

        public PinPinConnect(Layer2Id pin1Id, Layer2Id pin2Id)
        {
            this.pin1Id = pin1Id;
            this.pin2Id = pin2Id;
        }

        private Connection ConnectPins(PinBase pin1, PinBase pin2, ModelEditHandler editHandler)
        {
            Layer2Id connection1Id = pin1.GetConnectionId();
            Layer2Id connection2Id = pin2.GetConnectionId();

            // If pin1 has no connection then pin2 should be processed.
            if (connection1Id == Layer2Id.Empty && connection2Id != Layer2Id.Empty)
            {
                // After the swap pin1 holds a connection, so the condition cannot match again and
                // the recursion happens at most once.
                return ConnectPins(pin2, pin1, editHandler);
            }

            // Both pins must support empty connections.
            if (!pin1.AllowToConnectEmptyConnection() || !pin2.AllowToConnectEmptyConnection())
            {
                return null;
            }

            if (connection1Id != Layer2Id.Empty)
            {
                // Is there anything to do?
                if (connection1Id == connection2Id)
                {
                    return null;
                }

                // The existing connection should either be finalized or disconnected.
                Connection connection1 = editHandler.GetObject(connection1Id) as Connection;
                // If connection1 does not resolve, this test fails and pin1 is disconnected like a
                // non-empty connection.
                if (connection1 is IConnectionEmpty)
                {
                    // This returns null even though the pins now share a connection, because only
                    // a newly created connection is returned.
                    CommandsFactory.Instance.GetConnectCommand<PinBase, Connection>(pin2.Id, connection1.Id).Execute(editHandler);
                    return null;
                }

                // A non-empty connection on pin1 is dropped, along with any connection on pin2,
                // so both pins end up on the fresh connection created below.
                new PinBaseDisconnect(pin1.Id).Execute(editHandler);
                if (connection2Id != Layer2Id.Empty)
                {
                    new PinBaseDisconnect(pin2.Id).Execute(editHandler);
                }
            }

            Connection connection = default;
            // A harness is created if either pin has a defined harness type; otherwise a net is
            // created.
            if (pin1.HasDefinedHarnessType(false) || pin2.HasDefinedHarnessType(false))
            {
                connection = new SignalHarnessEmpty(Layer2Id.Create(), pin1.Location);
            }
            else
            {
                connection = new NetEmpty(Layer2Id.Create(), pin1.Location);
            }
            // The connection is stored in the handler before the add and connect commands run,
            // since those commands look objects up through the handler.
            editHandler.AddOrUpdateObject(connection);
            CommandsFactory.Instance.GetAddCommand(connection).Execute(editHandler);
            // The runtime types of the pin and the connection select the connect command.
            CommandsFactory.Instance.GetConnectCommand(pin1.GetType(), pin1.Id, connection.GetType(), connection.Id).Execute(editHandler);
            CommandsFactory.Instance.GetConnectCommand(pin2.GetType(), pin2.Id, connection.GetType(), connection.Id).Execute(editHandler);

            editHandler.RegisterAutoConnectObjectId(connection.Id);
            return connection;
        }

        public override void Execute(ModelEditHandler editHandler)
        {
            if (editHandler.GetObject(pin1Id) is PinBase pin1)
            {
                if (editHandler.GetObject(pin2Id) is PinBase pin2)
                {
                    ConnectPins(pin1, pin2, editHandler);
                }
            }
        }
    }
}
