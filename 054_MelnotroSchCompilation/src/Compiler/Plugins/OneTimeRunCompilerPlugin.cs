/*
 * Base for plugins whose work must succeed only once: Execute keeps calling ExecuteInternal until
 * it returns true, then ignores all later calls on that instance.
 */
namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    public abstract class OneTimeRunCompilerPlugin : ICompilerPlugin
    {
        private bool executed;
        public abstract string Name { get; }

        protected abstract bool ExecuteInternal(PluginsInput input, PluginsResult result);

        public void Execute(PluginsInput input, PluginsResult result)
        {
            if (executed) return;
            executed = ExecuteInternal(input, result);
        }
    }
}
