/*
 * Deletes a sheet symbol by running a sheet symbol disconnect with an empty id, then the part-base
 * path. That path disconnects the object again as a part base and then removes it.
 */
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands;

public class DeleteSheetSymbol : DeletePartBase
{
    public DeleteSheetSymbol(Layer2Id sheetSymbolId) : base(sheetSymbolId) { }

    public override void Execute(ModelEditHandler editHandler)
    {
        if (editHandler.GetObject(ObjectId) is SheetSymbol)
        {
            new SheetSymbolDisconnect(ObjectId, Layer2Id.Empty)
                .Execute(editHandler);
            base.Execute(editHandler);
        }
    }
}
