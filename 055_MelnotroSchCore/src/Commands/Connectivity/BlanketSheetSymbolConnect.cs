/*
 * Links a blanket and a sheet symbol in both directions. The link is made only when the edit
 * handler resolves both ids to objects of the expected types; otherwise nothing happens.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class BlanketSheetSymbolConnect : ConnectObjects
{
	private readonly Layer2Id blanketId;
	private readonly Layer2Id sheetSymbolId;

	public BlanketSheetSymbolConnect(
		Layer2Id blanketId,
		Layer2Id sheetSymbolId)
	{
		this.blanketId = blanketId;
		this.sheetSymbolId = sheetSymbolId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(blanketId) is Blanket blanket)
		{
			if (editHandler.GetObject(sheetSymbolId) is SheetSymbol sheetSymbol)
			{
				// Each object stores the other's id, so the link can later be undone from either
				// end.
				blanket.ConnectSheetSymbol(sheetSymbolId);
				sheetSymbol.ConnectBlanket(blanketId);
			}
		}
	}
}
