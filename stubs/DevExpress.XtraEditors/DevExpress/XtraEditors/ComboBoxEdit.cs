// Stand-in for DevExpress.XtraEditors.ComboBoxEdit: a skinnable drop-down list; here a plain ComboBox whose Properties hold its items.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : System.Windows.Forms.ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }
    }
}
