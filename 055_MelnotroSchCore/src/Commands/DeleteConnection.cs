/*
 * Deletes a connection after running a connection disconnect with four empty ids. Ids that do not
 * resolve to a connection are left alone. DeleteBus reaches this path through its base call.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteConnection : DeleteObject
{
    public DeleteConnection(Layer2Id connectionId) : base(connectionId) { }
    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(ObjectId) is Connection)
        {
            new ConnectionDisconnect(ObjectId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty)
                .Execute(editHandler);
            base.Execute(editHandler);
        }
    }
}
