/*
 * Disconnects a pin as its base class does, then optimizes the former connection at the pin's
 * location.
 */
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.Commands.Connectivity
{
    public class PinBaseDisconnectAndOptimize : PinBaseDisconnect
    {
        public PinBaseDisconnectAndOptimize(Layer2Base.Design.Layer2Id pinId) : base(pinId)
        {
        }

        public override void Execute(ModelEditHandler editHandler)
        {
            // The pin is read in its original, pre-edit state for its connection id and location.
            // If it had no connection, or that connection no longer resolves, nothing is done at
            // all, including the disconnect.
            if (editHandler.GetObjectOriginal(ObjectId) is Design.PinBase pinOrg && pinOrg.HasConnection())
            {
                if (editHandler.GetObject(pinOrg.GetConnectionId()) is Design.Connection connection)
                {
                    base.Execute(editHandler);
                    connection.OptimizeConnectionAtPoint(pinOrg.Location);
                }
            }
        }
    }
}
