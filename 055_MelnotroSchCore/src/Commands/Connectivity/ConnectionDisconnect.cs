/*
 * Removes links from a connection to pins, directive objects, blankets and net labels, and
 * propagates each removal to the other object. When every partner id is Empty, all four kinds are
 * cleared in that order. Otherwise only the first non-empty partner id, checked in the same order,
 * is handled. Directive objects, blankets and net labels receive this connection's id in their
 * matching slot, so each removes only that link. Pins get a PinBaseDisconnect built from the pin
 * id alone.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class ConnectionDisconnect : DisconnectObject
{
	private readonly Layer2Id pinId;
	private readonly Layer2Id directiveObjectId;
	private readonly Layer2Id blanketId;
	private readonly Layer2Id netLabelId;

	/// <summary>
	/// Used with only an id, this form clears every link the connection has.
	/// </summary>
	public ConnectionDisconnect(Layer2Id connectionId)
		: this(connectionId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty)
	{
	}

	public ConnectionDisconnect(
		Layer2Id connectionId,
		Layer2Id pinId,
		Layer2Id directiveObjectId,
		Layer2Id blanketId,
		Layer2Id netLabelId)
		: base(connectionId)
	{
		this.pinId = pinId;
		this.directiveObjectId = directiveObjectId;
		this.blanketId = blanketId;
		this.netLabelId = netLabelId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(ObjectId) is Connection connection)
		{
			if ((pinId == Layer2Id.Empty) &&
				(directiveObjectId == Layer2Id.Empty) &&
				(blanketId == Layer2Id.Empty) &&
				(netLabelId == Layer2Id.Empty))
			{
				// disconnect all
				List<Layer2Id> pinIds = connection.DisconnectPins();
				foreach (Layer2Id id in pinIds)
				{
					// Unlike the other reverse commands, this one carries no partner id, so
					// PinBaseDisconnect alone decides what happens to the pin.
					PinBaseDisconnect command = new PinBaseDisconnect(id);
					command.Execute(editHandler);
				}

				List<Layer2Id> directiveObjectIds = connection.DisconnectDirectiveObjects();
				foreach (Layer2Id id in directiveObjectIds)
				{
					DirectiveObjectDisconnect command = new DirectiveObjectDisconnect(id, ObjectId, Layer2Id.Empty);
					command.Execute(editHandler);
				}

				List<Layer2Id> blanketIds = connection.DisconnectBlankets();
				foreach (Layer2Id id in blanketIds)
				{
					// The connection id fills BlanketDisconnect's connection slot, so the blanket
					// takes its connection branch and drops just this link.
					BlanketDisconnect command = new BlanketDisconnect(id, Layer2Id.Empty, ObjectId, Layer2Id.Empty, Layer2Id.Empty);
					command.Execute(editHandler);
				}

				List<Layer2Id> netLabelIds = connection.DisconnectNetLabels();
				foreach (Layer2Id id in netLabelIds)
				{
					NetLabelDisconnect command = new NetLabelDisconnect(id, ObjectId);
					command.Execute(editHandler);
				}
			}
			else
			{
				// If more than one partner id is set, pin wins over directive object, then
				// blanket, then net label.
				if (pinId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (connection.DisconnectPin(pinId))
					{
						PinBaseDisconnect command = new PinBaseDisconnect(pinId);
						command.Execute(editHandler);
					}
				}
				else if (directiveObjectId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (connection.DisconnectDirectiveObject(directiveObjectId))
					{
						DirectiveObjectDisconnect command = new DirectiveObjectDisconnect(directiveObjectId, ObjectId,
							Layer2Id.Empty);
						command.Execute(editHandler);
					}
				}
				else if (blanketId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (connection.DisconnectBlanket(blanketId))
					{
						BlanketDisconnect command =
							new BlanketDisconnect(blanketId, Layer2Id.Empty, ObjectId, Layer2Id.Empty, Layer2Id.Empty);
						command.Execute(editHandler);
					}
				}
				else if (netLabelId != Layer2Id.Empty)
				{
					// reference to object has been passed
					if (connection.DisconnectNetLabel(netLabelId))
					{
						NetLabelDisconnect command = new NetLabelDisconnect(netLabelId, ObjectId);
						command.Execute(editHandler);
					}
				}
			}
		}
	}
}
