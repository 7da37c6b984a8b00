/*
 * Links a blanket and a connection in both directions. Both ids are resolved through the edit
 * handler, and nothing changes unless they resolve to a Blanket and a Connection.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class BlanketConnectionConnect : ConnectObjects
{
	private readonly Layer2Id blanketId;
	private readonly Layer2Id connectionId;

	public BlanketConnectionConnect(
		Layer2Id blanketId,
		Layer2Id connectionId)
	{
		this.blanketId = blanketId;
		this.connectionId = connectionId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(blanketId) is Blanket blanket)
		{
			if (editHandler.GetObject(connectionId) is Connection connection)
			{
				// Both sides are updated together, so neither object is left holding a one-sided
				// link.
				blanket.ConnectConnection(connection.Id);
				connection.ConnectBlanket(blanketId);
			}
		}
	}
}
