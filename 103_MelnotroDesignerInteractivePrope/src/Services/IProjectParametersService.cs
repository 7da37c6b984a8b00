/*
 * Offers the same three parameter lookups as IProjectParametersProvider, each returning a
 * read-only string map. It adds three notification methods that take a server document, one each
 * for project, managed-parameter and variant changes.
 */
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Services
{
    public interface IProjectParametersService
    {
        IReadOnlyDictionary<string, string> GetProjectParameters(string projectPath);

        IReadOnlyDictionary<string, string> GetManagedParameters(string projectPath);

        IReadOnlyDictionary<string, string> GetVariantParameters(string projectPath, string variantId);


        void OnDocumentProjectChanged(RT_ClientServerInterface.IServerDocument document);

        void OnManagedParametersChanged(RT_ClientServerInterface.IServerDocument document);

        void OnDocumentVariantChanged(RT_ClientServerInterface.IServerDocument document);
    }
}
