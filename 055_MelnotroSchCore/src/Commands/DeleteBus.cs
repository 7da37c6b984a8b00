/*
 * Deletes a bus by running a bus disconnect with an empty id, then hands off to DeleteConnection.
 * That base path deletes the object only if it is also a Connection, and it runs a connection
 * disconnect first. Ids that do not name a bus are ignored.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteBus : DeleteConnection
{
    public DeleteBus(Layer2Id busId) : base(busId) { }
    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(ObjectId) is Bus)
        {
            new BusDisconnect(ObjectId, Layer2Id.Empty).Execute(editHandler);
            base.Execute(editHandler);
        }
    }
}
