/*
 * Disconnects a directive object from connections and blankets. It removes all of them when both
 * partner ids are Empty; otherwise it removes only the given connection or, failing that, the
 * given blanket. Each reverse command gets this object's id in its directive-object slot, so the
 * connection or blanket removes only this link.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class DirectiveObjectDisconnect : DisconnectObject
{
	private readonly Layer2Id connectionId;
	private readonly Layer2Id blanketId;

	public DirectiveObjectDisconnect(Layer2Id directiveObjectId)
		: this(directiveObjectId, Layer2Id.Empty, Layer2Id.Empty)
	{
	}

	public DirectiveObjectDisconnect(
		Layer2Id directiveObjectId,
		Layer2Id connectionId,
		Layer2Id blanketId)
		: base(directiveObjectId)
	{
		this.connectionId = connectionId;
		this.blanketId = blanketId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(ObjectId) is DirectiveObject directiveObject)
		{
			if (connectionId == Layer2Id.Empty &&
				blanketId == Layer2Id.Empty)
			{
				// disconnect all
				List<Layer2Id> connectionIds = directiveObject.DisconnectConnections();
				foreach (Layer2Id id in connectionIds)
				{
					// ObjectId is the third argument, ConnectionDisconnect's directive-object
					// slot, so that command follows its directive-object branch.
					ConnectionDisconnect command = new ConnectionDisconnect(id, Layer2Id.Empty, ObjectId, Layer2Id.Empty, Layer2Id.Empty);
					command.Execute(editHandler);
				}

				List<Layer2Id> blanketIds = directiveObject.DisconnectBlankets();
				foreach (Layer2Id id in blanketIds)
				{
					BlanketDisconnect command = new BlanketDisconnect(id, ObjectId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty);
					command.Execute(editHandler);
				}
			}
			else
			{
				// If both partner ids are set, the connection id is used and the blanket id is
				// ignored.
				if (connectionId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (directiveObject.DisconnectConnection(connectionId))
					{
						ConnectionDisconnect command = new ConnectionDisconnect(connectionId, Layer2Id.Empty, ObjectId, Layer2Id.Empty, Layer2Id.Empty);
						command.Execute(editHandler);
					}
				}
				else if (blanketId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (directiveObject.DisconnectBlanket(blanketId))
					{
						// ObjectId is BlanketDisconnect's second argument, its directive-object
						// slot.
						BlanketDisconnect command = new BlanketDisconnect(blanketId, ObjectId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty);
						command.Execute(editHandler);
					}
				}
			}
		}
	}
}
