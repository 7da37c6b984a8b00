/*
 * Detaches a pin from its connection, then runs ConnectionDisconnect on that connection so the
 * connection drops the pin too. Nothing happens if the id is not a pin, or if the pin had no
 * connection.
 */
using Melnotro.Sch.Core.Editor;

using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity
{
    public class PinBaseDisconnect : DisconnectObject
    {
        public PinBaseDisconnect(Layer2Id pinId) : base(pinId) { }

        public override void Execute(ModelEditHandler editHandler)
        {
            if (editHandler.GetObject(ObjectId) is Design.PinBase pinBase)
            {
                Layer2Id previousConnectionId = pinBase.Disconnect();
                if (previousConnectionId != Layer2Id.Empty)
                {
                    // Only the pin id is passed; the other three ids are left empty.
                    ConnectionDisconnect disconnectCommand = new ConnectionDisconnect(previousConnectionId, pinBase.Id, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty);
                    disconnectCommand.Execute(editHandler);
                }
            }
        }
    }
}
