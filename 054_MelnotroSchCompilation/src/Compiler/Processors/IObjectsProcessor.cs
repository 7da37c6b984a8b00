/*
 * A contract for a step that works on a compilation state passed in to it.
 */
using Melnotro.Sch.Compilation.Compiler;

namespace Melnotro.Sch.Compilation.Compiler.Processors
{
    internal interface IObjectsProcessor
    {
        void Process(CompilationState compilationState);
    }
}
