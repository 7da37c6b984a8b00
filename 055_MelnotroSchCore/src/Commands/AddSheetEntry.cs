/*
 * Command that adds a sheet entry to the sheet symbol found by id, then stores the changed symbol
 * through the edit handler. If the id does not name a sheet symbol, the command does nothing.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class AddSheetEntry : Command
{
    private readonly SheetEntry sheetEntry;

    private readonly Layer2Id sheetSymbolId;

    public AddSheetEntry(SheetEntry sheetEntry, Layer2Id sheetSymbolId)
    {
        this.sheetEntry = sheetEntry;
        this.sheetSymbolId = sheetSymbolId;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(sheetSymbolId) is SheetSymbol sheetSymbol)
        {
            sheetSymbol.AddSheetEntry(sheetEntry);
            editHandler.AddOrUpdateObject(sheetSymbol);
        }
    }
}
