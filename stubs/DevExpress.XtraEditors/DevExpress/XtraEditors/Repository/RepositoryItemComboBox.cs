// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox: the settings and items of a ComboBoxEdit.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox
    {
        private readonly ComboBox owner;

        public RepositoryItemComboBox(ComboBox owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Here this is the owner ComboBox's list, unlike DevExpress, where it is a separate
        /// ComboBoxItemCollection.
        /// </summary>
        public ComboBox.ObjectCollection Items => owner.Items;

        public void BeginUpdate() => owner.BeginUpdate();

        public void EndUpdate() => owner.EndUpdate();
    }
}
