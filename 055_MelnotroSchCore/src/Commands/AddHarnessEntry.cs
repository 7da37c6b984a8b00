/*
 * Command that attaches a harness entry to the harness connector found by id, then writes the
 * changed connector back through the edit handler. If the id resolves to nothing, or to something
 * other than a harness connector, nothing happens.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class AddHarnessEntry : Command
{
    private readonly HarnessEntry harnessEntry;
    private readonly Layer2Id harnessConnectorId;

    public AddHarnessEntry(HarnessEntry harnessEntry, Layer2Id harnessConnectorId)
    {
        this.harnessEntry = harnessEntry;
        this.harnessConnectorId = harnessConnectorId;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(harnessConnectorId) is HarnessConnector harnessConnector)
        {
            harnessConnector.AddHarnessEntry(harnessEntry);
            editHandler.AddOrUpdateObject(harnessConnector);
        }
    }
}
