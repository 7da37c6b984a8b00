/*
 * Links a net label and a connection in both directions. The link is made only when both ids
 * resolve to objects of the expected types.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class NetLabelConnectionConnect : ConnectObjects
{
	private readonly Layer2Id netLabelId;
	private readonly Layer2Id connectionId;

	public NetLabelConnectionConnect(
		Layer2Id netLabelId,
		Layer2Id connectionId)
	{
		this.netLabelId = netLabelId;
		this.connectionId = connectionId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(netLabelId) is NetLabel netLabel)
		{
			if (editHandler.GetObject(connectionId) is Connection connection)
			{
				// The label records the connection first, and then the connection records the
				// label.
				netLabel.ConnectConnection(connectionId);
				connection.ConnectNetLabel(netLabelId);
			}
		}
	}
}
