/*
 * Links a directive object and a connection in both directions. The link is made only when the
 * edit handler returns a DirectiveObject and a Connection for the two ids.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class DirectiveObjectConnectionConnect : ConnectObjects
{
	private readonly Layer2Id directiveObjectId;
	private readonly Layer2Id connectionId;

	public DirectiveObjectConnectionConnect(
		Layer2Id directiveObjectId,
		Layer2Id connectionId)
	{
		this.directiveObjectId = directiveObjectId;
		this.connectionId = connectionId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(directiveObjectId) is DirectiveObject directiveObject)
		{
			if (editHandler.GetObject(connectionId) is Connection connection)
			{
				// Both ends store the other's id, so either side's disconnect command can later
				// find and remove the link.
				directiveObject.ConnectConnection(connectionId);
				connection.ConnectDirectiveObject(directiveObjectId);
			}
		}
	}
}
