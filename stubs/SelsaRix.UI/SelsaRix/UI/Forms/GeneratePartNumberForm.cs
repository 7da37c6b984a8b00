// Stand-in for the SelsaRix UI library's SelsaRix.UI.Forms.GeneratePartNumberForm: no screen here, so
// it picks the default catalog, else the first one the account has, and the first storage offered
// unless the settings name one of them, for an assembly its first-level items, else the given item alone.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.GarmeTia;

namespace SelsaRix.UI.Forms
{
    public class GeneratePartNumberForm
    {
        public GeneratePartNumberForm(ConfigurationModel configuration, SelsaRixWebService api, string defaultCatalogId, List<string> storages, bool isAssembly)
        {
            if (string.IsNullOrEmpty(api.Token))
                api.GetToken();
            var catalogs = api.GetCatalogList();
            var catalog = catalogs.FirstOrDefault(c => c.Id == (defaultCatalogId ?? configuration.SelsaRixCatalog.Value)) ?? catalogs.FirstOrDefault();
            if (catalog == null)
            {
                UIHelper.ShowMessage("There is no catalog to take part numbers from.", EMessageBoxIcon.Warning);
                DialogResult = DialogResult.Abort;
                return;
            }
            if (!storages.Contains(configuration.PartNumberStorage))
                configuration.PartNumberStorage = storages.FirstOrDefault();
            GetPNForAssyStructure = isAssembly;
            SelectedCatalogId = catalog.Id;
            SelectedCatalogName = catalog.Name;
        }

        public DialogResult DialogResult { get; private set; }

        public string SelectedCatalogId { get; }

        public string SelectedCatalogName { get; }

        public bool GetPNForAssyStructure { get; }

        public bool RecurseIntoAssyStructure => false;

        public bool CreateNewItems => false;

        public DialogResult ShowDialog()
        {
            DialogResult = DialogResult.OK;
            return DialogResult;
        }
    }
}
