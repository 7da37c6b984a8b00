/*
 * Connects a pin to a connection when both ids resolve and the pin is still free. The connection
 * must accept the pin point within the editor's connectivity tolerance. The pin records the
 * connection only after the connection has accepted it, so a refusal leaves both sides unchanged.
 */
using Melnotro.Sch.Layer2Base.Design;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.Commands.Connectivity
{
    public class PinConnectionConnect : ConnectObjects
    {
        private readonly Layer2Id pinId;
        private readonly Layer2Id connectionId;

        public PinConnectionConnect(Layer2Id pinId, Layer2Id connectionId)
        {
            this.pinId = pinId;
            this.connectionId = connectionId;
        }

        public override void Execute(ModelEditHandler editHandler)
        {
            if (editHandler.GetObject(pinId) is PinBase pin)
            {
                if (editHandler.GetObject(connectionId) is Connection connection)
                {
                    // A pin that is already connected is left alone; it must be disconnected
                    // first.
                    if (!pin.HasConnection())
                    {
                        Layer2Base.Design.Geometry.Point pinPoint = pin.Location;
                        int tolerance = editHandler.GetConnectivityTolerance();
                        if (connection.ConnectPin(pinPoint, pinId, tolerance))
                        {
                            pin.ConnectConnection(connectionId);
                        }
                    }
                }
            }
        }
    }
}
