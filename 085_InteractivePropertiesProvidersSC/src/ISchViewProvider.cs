/*
 * Extends the view provider with setup from a schematic property provider, and a scope-change
 * notification whose two update flags both default to false.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.SCH.Contracts;

public interface ISchViewProvider : IViewProvider
{
    void Initialize(ISchPropertyProvider schPropertyProvider);

    void RaiseScopeChangedNotification(bool updateDocumentSelectionScope = false,
        bool updateComponentSelectionScope = false);
}
