using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;
using Melnotro.DesignReuse.UI.ViewModels;
using Melnotro.DesignReuse.UI.Views;

namespace Melnotro.DesignReuse.UI.Services
{
    /// <summary>
    /// Builds the Design Reuse panel over the providers of the manager, and shows the dialog that
    /// names a snippet and picks its folder, for a new snippet and for the properties of a local one.
    /// </summary>
    public class DesignReuseUIService : IDesignReuseUIService
    {
        private readonly IReuseItemsProvidersManager reuseItemsProvidersManager;

        public DesignReuseUIService(IReuseItemsProvidersManager reuseItemsProvidersManager)
        {
            this.reuseItemsProvidersManager = reuseItemsProvidersManager;
        }

        public DXP.ServerPanelForm CreateDesignReusePanel()
        {
            var viewModel = new DesignReusePanelViewModel(reuseItemsProvidersManager, this);
            viewModel.Initialize();
            var form = new DXP.ServerPanelForm();
            form.Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new DesignReusePanelView { DataContext = viewModel } });
            return form;
        }

        /// <summary>
        /// A new snippet goes to the connected server when there is one, else to the local folders.
        /// </summary>
        public void ShowCreateSnippetDialog()
        {
            IReuseItemsProvider provider = reuseItemsProvidersManager.AvailableDataProviders.FirstOrDefault(p => p.ConnectionType != ConnectionType.File)
                                           ?? reuseItemsProvidersManager.AvailableDataProviders.First();
            provider.GetDefaultFolder(Utils.GetFocusedDocumentSnippetContentTypeGuid(), out string folderGuid, out string folderPath);
            var dialog = new SnippetDialog(provider, Utils.GetFormCaption(DXP.GlobalVars.DXPWorkSpace?.DM_FocusedDocument()?.DM_FullPath()),
                string.Empty, string.Empty, folderGuid, folderPath);
            if (dialog.ShowDialog() == true)
            {
                provider.CreateSnippet(dialog.SnippetName, dialog.SnippetDescription, dialog.FolderGuid, dialog.FolderPath);
            }
        }

        public bool ShowSnippetPropertiesDialog(string name, string description, string dataFullFileName, IReuseItemsProvider itemsProvider)
        {
            var dialog = new SnippetDialog(itemsProvider, name, name, description, null, System.IO.Path.GetDirectoryName(dataFullFileName));
            return dialog.ShowDialog() == true &&
                   itemsProvider.ChangeSnippetProperties(dialog.SnippetName, dialog.SnippetDescription, dataFullFileName, dialog.FolderPath);
        }
    }
}
