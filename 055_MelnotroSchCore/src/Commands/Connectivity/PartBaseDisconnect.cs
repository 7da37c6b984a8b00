/*
 * Disconnects every pin of a part that reports a connection. For each such pin it runs whatever
 * disconnect command CommandsFactory returns for the pin's runtime type and id.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public class PartBaseDisconnect : DisconnectObject
{
	public PartBaseDisconnect(Layer2Id partId)
		: base(partId)
	{
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		if (editHandler.GetObject(ObjectId) is PartBase part)
		{
			// disconnect all
			foreach (var pin in part.GetPinsBase(true))
			{
				// Unconnected pins are skipped, so no command is built for them.
				if (pin.HasConnection())
				{
					var command = CommandsFactory.Instance.GetDisconnectCommand(pin.GetType(), pin.Id);
					command.Execute(editHandler);
				}
			}
		}
	}

}
