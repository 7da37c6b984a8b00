/*
 * Base for editor commands; each one applies itself to a ModelEditHandler.
 */
namespace Melnotro.Har.Base.Editor.Commands
{
    public abstract class Command
    {
        public abstract void Execute(ModelEditHandler modelEditHandler);
    }
}
