using Melnotro.Sch.Interfaces;

namespace Melnotro.Sch.Compilation.Interfaces
{
    /// <summary>
    /// Provides access to the current project compiler.
    /// </summary>
    /// <seealso cref="ICompilerProvider"/>
    public interface ICompiler
    {
        /// <summary>
        /// Requests an immediate compilation for the logging purpose.
        /// </summary>
        /// <param name="info"> a indication by which a client can identify a client. </param>
        void RequestCompilation(string info);
    }
}
