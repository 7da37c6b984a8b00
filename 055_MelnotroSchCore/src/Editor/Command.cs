/*
 * Base class for editor operations that apply their changes through a ModelEditHandler.
 */
namespace Melnotro.Sch.Core.Editor
{
    public abstract class Command
    {
        public abstract void Execute(ModelEditHandler editHandler);
    }
}
