/*
 * Links a blanket and a directive object in both directions. The link is made only when each id
 * resolves to an object of the expected type, so a missing or mistyped id leaves the model
 * unchanged.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class BlanketDirectiveObjectConnect : ConnectObjects
{
	private readonly Layer2Id blanketId;
	private readonly Layer2Id directiveObjectId;

	public BlanketDirectiveObjectConnect(
		Layer2Id blanketId,
		Layer2Id directiveObjectId)
	{
		this.blanketId = blanketId;
		this.directiveObjectId = directiveObjectId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(blanketId) is Blanket blanket)
		{
			if (editHandler.GetObject(directiveObjectId) is DirectiveObject directiveObject)
			{
				// The blanket records the directive object first, and then the directive object
				// records the blanket.
				blanket.ConnectDirectiveObject(directiveObject.Id);
				directiveObject.ConnectBlanket(blanketId);
			}
		}
	}
}
