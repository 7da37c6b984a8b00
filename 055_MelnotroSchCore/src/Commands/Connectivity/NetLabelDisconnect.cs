/*
 * Disconnects a net label from connections, either all of them or only the one given. Each
 * affected connection is told to drop its link back to this label.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class NetLabelDisconnect : DisconnectObject
{
	private readonly Layer2Id connectionId;

	/// <summary>
	/// This single-id form leaves connectionId Empty, so every connection of the label is cleared.
	/// </summary>
	public NetLabelDisconnect(Layer2Id netLabelId)
		: this(netLabelId, Layer2Id.Empty)
	{
	}

	public NetLabelDisconnect(
		Layer2Id netLabelId,
		Layer2Id connectionId)
		: base(netLabelId)
	{
		this.connectionId = connectionId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(ObjectId) is NetLabel netLabel)
		{
			if (connectionId == Layer2Id.Empty)
			{
				// disconnect all
				List<Layer2Id> connectionIds = netLabel.DisconnectConnections();
				foreach (Layer2Id id in connectionIds)
				{
					// The label id fills ConnectionDisconnect's fifth argument, the net-label
					// slot, so only that connection's net-label branch runs.
					ConnectionDisconnect command = new ConnectionDisconnect(id, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, ObjectId);
					command.Execute(editHandler);
				}
			}
			else
			{
				// passed connection reference
				if (netLabel.DisconnectConnection(connectionId))
				{
					ConnectionDisconnect command = new ConnectionDisconnect(connectionId, Layer2Id.Empty, Layer2Id.Empty, Layer2Id.Empty, ObjectId);
					command.Execute(editHandler);
				}
			}
		}
	}
}
