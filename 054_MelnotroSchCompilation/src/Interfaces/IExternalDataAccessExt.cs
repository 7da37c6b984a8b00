using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Interfaces.Editor;

namespace Melnotro.Sch.Compilation.Interfaces
{
    /// <summary>
    /// The extended version of <see cref="IExternalDataAccess"/>.
    /// </summary>
    /// <seealso cref="IExternalDataAccess"/>
    public interface IExternalDataAccessExt : IExternalDataAccess
    {
        /// <summary>
        /// Updates cross references if required.
        /// </summary>
        /// <remarks>Invokes <see cref="ICompilerPlugin">plugins</see>.</remarks>
        /// <param name="compiledData"> a project information model by <see cref="CompiledData"/>. </param>
        void UpdateCrossReferencesIfRequired(CompiledData compiledData);
    }
}
