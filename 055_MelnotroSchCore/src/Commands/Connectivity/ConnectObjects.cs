/*
 * Common abstract base for commands that link two model objects.
 */
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.Commands.Connectivity;

public abstract class ConnectObjects : Command
{
	protected ConnectObjects()
	{
	}
}
