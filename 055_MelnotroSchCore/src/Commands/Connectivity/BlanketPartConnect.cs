/*
 * Links a blanket and a part in both directions. This happens only when both ids resolve to a
 * Blanket and a Part through the edit handler.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class BlanketPartConnect : ConnectObjects
{
	private readonly Layer2Id blanketId;
	private readonly Layer2Id partId;

	public BlanketPartConnect(
		Layer2Id blanketId,
		Layer2Id partId)
	{
		this.blanketId = blanketId;
		this.partId = partId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(blanketId) is Blanket blanket)
		{
			if (editHandler.GetObject(partId) is Part part)
			{
				// The blanket side is updated first, then the part side, so both ends hold the
				// link.
				blanket.ConnectPart(partId);
				part.ConnectBlanket(blanketId);
			}
		}
	}
}
