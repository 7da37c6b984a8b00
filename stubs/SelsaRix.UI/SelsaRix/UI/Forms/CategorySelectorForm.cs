// Stand-in for the SelsaRix UI library's SelsaRix.UI.Forms.CategorySelectorForm: no screen here, so
// the category mapping is left as it is.
using System.Collections.Generic;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.GarmeTia;

namespace SelsaRix.UI.Forms
{
    public class CategorySelectorForm
    {
        public CategorySelectorForm(ConfigurationModel configuration, SelsaRixWebService api, IEnumerable<string> properties)
        {
        }

        public DialogResult ShowDialog()
        {
            return DialogResult.Cancel;
        }
    }
}
