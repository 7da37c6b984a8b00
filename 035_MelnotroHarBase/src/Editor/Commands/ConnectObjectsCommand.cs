/*
 * Abstract base for connect commands; it adds nothing beyond Command.
 */
namespace Melnotro.Har.Base.Editor.Commands
{
    public abstract class ConnectObjectsCommand : Command
    {
    }
}
