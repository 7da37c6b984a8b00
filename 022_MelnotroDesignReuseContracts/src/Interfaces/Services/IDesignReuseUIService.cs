/*
 * UI entry points: building the design reuse panel form, and showing the create-snippet and
 * snippet-properties dialogs, the latter tied to a provider.
 */
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;

namespace Melnotro.DesignReuse.Contracts.Interfaces.Services
{
    public interface IDesignReuseUIService
    {
        DXP.ServerPanelForm CreateDesignReusePanel();

        void ShowCreateSnippetDialog();

        bool ShowSnippetPropertiesDialog(string name, string description, string dataFullFileName, IReuseItemsProvider itemsProvider);
    }
}
