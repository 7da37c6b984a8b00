/*
 * Removes a sheet entry from the sheet symbol that owns it, disconnecting it as a pin first. If
 * the id resolves to nothing, or its owner is not a sheet symbol, nothing is done.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteSheetEntry : Command
{
    private readonly Layer2Id sheetEntryId;

    public DeleteSheetEntry(Layer2Id sheetEntryId)
    {
        this.sheetEntryId = sheetEntryId;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(sheetEntryId)?.OwnerObject is SheetSymbol sheetSymbol)
        {
            new PinBaseDisconnect(sheetEntryId).Execute(editHandler);
            sheetSymbol.RemoveSheetEntry(sheetEntryId);
        }
    }
}
