/*
 * Adds blanket links to the part pin disconnect. With no blanket id it drops every blanket link,
 * has each blanket remove the part, and then disconnects the pins. With a blanket id it removes
 * only that link and leaves the pins alone.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class PartDisconnect : PartBaseDisconnect
{
	private readonly Layer2Id blanketId;

	public PartDisconnect(Layer2Id partId)
		: this(partId, Layer2Id.Empty)
	{
	}

	public PartDisconnect(
		Layer2Id partId,
		Layer2Id blanketId)
		: base(partId)
	{
		this.blanketId = blanketId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(ObjectId) is Part part)
		{
			if (blanketId == Layer2Id.Empty)
			{
				// disconnect all
				List<Layer2Id> blanketIds = part.DisconnectBlankets();
				foreach (Layer2Id id in blanketIds)
				{
					// The part id fills BlanketDisconnect's part slot, so the blanket removes only
					// its link to this part.
					BlanketDisconnect command = new BlanketDisconnect(id, Layer2Id.Empty, Layer2Id.Empty, ObjectId, Layer2Id.Empty);
					command.Execute(editHandler);
				}

				// Pins are disconnected only in the disconnect-all case.
				base.Execute(editHandler);
			}
			else
			{
				// passed blanket reference
				if (blanketId != Layer2Id.Empty)
				{
					if (part.DisconnectBlanket(blanketId))
					{
						BlanketDisconnect command = new BlanketDisconnect(blanketId, Layer2Id.Empty, Layer2Id.Empty, ObjectId, Layer2Id.Empty);
						command.Execute(editHandler);
					}
				}
			}
		}
	}
}
