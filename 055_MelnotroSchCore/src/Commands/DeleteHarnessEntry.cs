/*
 * Removes a harness entry from its owning harness connector after first disconnecting it as a pin.
 * The entry is found by id and its owner must be a harness connector; otherwise nothing happens.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteHarnessEntry : Command
{
    private readonly Layer2Id harnessEntryId;

    public DeleteHarnessEntry(Layer2Id harnessEntryId)
    {
        this.harnessEntryId = harnessEntryId;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(harnessEntryId)?.OwnerObject is HarnessConnector harnessConnector)
        {
            new PinBaseDisconnect(harnessEntryId).Execute(editHandler);
            harnessConnector.RemoveHarnessEntry(harnessEntryId);
        }
    }
}
