/*
 * Removes links between a blanket and its directive objects, connections, parts and sheet symbols,
 * and tells each affected object to drop its link back. With no partner id it clears every kind of
 * link. Otherwise it handles only the first non-empty partner id, in the order directive object,
 * connection, part, sheet symbol. Each reverse command is built with the blanket's id as its
 * partner, so the other object removes only the link to this blanket and does not clear all of its
 * links.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class BlanketDisconnect : DisconnectObject
{
	private readonly Layer2Id directiveObjectId;
	private readonly Layer2Id connectionId;
	private readonly Layer2Id partId;
	private readonly Layer2Id sheetSymbolId;

	/// <summary>
	/// This single-id form sets all four partner ids to Empty, so Execute takes the disconnect-all
	/// path.
	/// </summary>
	public BlanketDisconnect(Layer2Id blanketId)
		: this(blanketId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty)
	{
	}

	public BlanketDisconnect(
		Layer2Id blanketId,
		Layer2Id directiveObjectId,
		Layer2Id connectionId,
		Layer2Id partId,
		Layer2Id sheetSymbolId)
		: base(blanketId)
	{
		this.directiveObjectId = directiveObjectId;
		this.connectionId = connectionId;
		this.partId = partId;
		this.sheetSymbolId = sheetSymbolId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(ObjectId) is Blanket blanket)
		{
			// Everything is cleared only when all four partner ids are Empty. If several are set,
			// only the first one in the else-chain below is used.
			if ((directiveObjectId == Layer2Id.Empty) &&
				(connectionId == Layer2Id.Empty) &&
				(partId == Layer2Id.Empty) &&
				(sheetSymbolId == Layer2Id.Empty))
			{
				// disconnect all
				List<Layer2Id> directiveObjectIds = blanket.DisconnectDirectiveObjects();
				foreach (Layer2Id id in directiveObjectIds)
				{
					// The blanket id fills the directive object's blanket slot, so that command
					// follows its specific-blanket branch rather than clearing every link of the
					// directive object.
					DirectiveObjectDisconnect command = new DirectiveObjectDisconnect(id, Layer2Id.Empty, ObjectId);
					command.Execute(editHandler);
				}

				List<Layer2Id> connectionIds = blanket.DisconnectConnections();
				foreach (Layer2Id id in connectionIds)
				{
					ConnectionDisconnect command = new ConnectionDisconnect(id, Layer2Id.Empty, Layer2Id.Empty, ObjectId, Layer2Id.Empty);
					command.Execute(editHandler);
				}

				List<Layer2Id> partIds = blanket.DisconnectParts();
				foreach (Layer2Id id in partIds)
				{
					PartDisconnect command = new PartDisconnect(id, ObjectId);
					command.Execute(editHandler);
				}

				List<Layer2Id> sheetSymbolIds = blanket.DisconnectSheetSymbols();
				foreach (Layer2Id id in sheetSymbolIds)
				{
					SheetSymbolDisconnect command = new SheetSymbolDisconnect(id, ObjectId);
					command.Execute(editHandler);
				}
			}
			else
			{
				if (directiveObjectId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (blanket.DisconnectDirectiveObject(directiveObjectId))
					{
						DirectiveObjectDisconnect command = new DirectiveObjectDisconnect(directiveObjectId, Layer2Id.Empty, ObjectId);
						command.Execute(editHandler);
					}
				}
				else if (connectionId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (blanket.DisconnectConnection(connectionId))
					{
						ConnectionDisconnect command = new ConnectionDisconnect(connectionId, Layer2Id.Empty, Layer2Id.Empty, ObjectId, Layer2Id.Empty);
						command.Execute(editHandler);
					}
				}
				else if (partId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (blanket.DisconnectPart(partId))
					{
						PartDisconnect command = new PartDisconnect(partId, ObjectId);
						command.Execute(editHandler);
					}
				}
				else if (sheetSymbolId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (blanket.DisconnectSheetSymbol(sheetSymbolId))
					{
						SheetSymbolDisconnect command = new SheetSymbolDisconnect(sheetSymbolId, ObjectId);
						command.Execute(editHandler);
					}
				}
			}
		}
	}
}
