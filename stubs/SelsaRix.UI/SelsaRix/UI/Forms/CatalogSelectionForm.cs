// Stand-in for the SelsaRix UI library's SelsaRix.UI.Forms.CatalogSelectionForm: no screen here, so it
// picks the default catalog, else the first one the account has.
using System;
using System.Linq;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore;
using SelsaRix.GarmeTia;

namespace SelsaRix.UI.Forms
{
    public class CatalogSelectionForm
    {
        private readonly SelsaRixWebService _api;
        private readonly NameValuePair<string> _defaultCatalog;

        public CatalogSelectionForm(SelsaRixWebService api, NameValuePair<string> defaultCatalog, string partNumber)
        {
            _api = api;
            _defaultCatalog = defaultCatalog;
        }

        public event EventHandler Shown;

        public DialogResult DialogResult { get; private set; }

        public string CatalogId { get; private set; }

        public DialogResult ShowDialog()
        {
            Shown?.Invoke(this, EventArgs.Empty);
            var catalogs = _api.GetCatalogList();
            CatalogId = (catalogs.FirstOrDefault(c => c.Id == _defaultCatalog.Value) ?? catalogs.FirstOrDefault())?.Id;
            DialogResult = CatalogId == null ? DialogResult.Cancel : DialogResult.OK;
            return DialogResult;
        }
    }
}
