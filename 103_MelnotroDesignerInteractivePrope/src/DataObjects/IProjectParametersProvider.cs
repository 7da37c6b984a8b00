/*
 * Contract that returns read-only string-to-string parameter maps for a project path: project
 * parameters, managed parameters, and variant parameters.
 */
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts.DataObjects
{
    public interface IProjectParametersProvider
    {
        IReadOnlyDictionary<string, string> GetProjectParameters(string projectPath);

        IReadOnlyDictionary<string, string> GetManagedParameters(string projectPath);

        /// <summary>
        /// The variant lookup also takes a variant identifier.
        /// </summary>
        IReadOnlyDictionary<string, string> GetVariantParameters(string projectPath, string variantId);
    }
}
