/*
 * A contract for a named step that reads plugin input and fills a plugin result.
 */
namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    internal interface ICompilerPlugin
    {
        string Name { get; }
        void Execute(PluginsInput input, PluginsResult result);
    }
}
