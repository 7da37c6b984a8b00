/*
 * Deletes a bus entry by disconnecting each of its two endpoints, then running the part-base path,
 * which disconnects the part base and removes the object. Ids that do not name a bus entry are
 * ignored.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;
using BusEntry = Melnotro.Sch.Core.Design.BusEntry;

namespace Melnotro.Sch.Core.Commands;

public class DeleteBusEntry : DeletePartBase
{
    public DeleteBusEntry(Layer2Id busEntryId) : base(busEntryId) { }
    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(ObjectId) is BusEntry busEntry)
        {
            new BusEntryEndpointDisconnect(busEntry.GetEndpoint1().Id, Layer2Id.Empty).Execute(editHandler);
            new BusEntryEndpointDisconnect(busEntry.GetEndpoint2().Id, Layer2Id.Empty).Execute(editHandler);
            base.Execute(editHandler);
        }
    }
}
