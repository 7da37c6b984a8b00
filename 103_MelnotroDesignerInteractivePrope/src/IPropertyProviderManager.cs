using System.Collections.Generic;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Holds the registered property providers and finds the one for a document.
    /// </summary>
    public interface IPropertyProviderManager
    {
        IEnumerable<IPropertyProvider> Providers { get; }

        void Initialize(IEnumerable<IPropertyProvider> providers);

        void PrepareProviderForDocumentKind(string kind);

        IPropertyProvider GetProviderByDocumentKind(string kind);

        IPropertyProvider GetProviderByDocument(IServerDocument document);

        void RegisterProvider(IPropertyProvider provider);
    }
}
