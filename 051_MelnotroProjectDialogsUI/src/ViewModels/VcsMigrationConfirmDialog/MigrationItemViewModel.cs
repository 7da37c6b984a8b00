/*
 * The base node of the migration tree. It holds the item's path, a display name set by subclasses,
 * a parent link, and a nullable check value that raises change notifications through Set.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.VcsMigrationConfirmDialog
{
    public class MigrationItemViewModel : NotifyPropertyChangedBase
    {
        #region properties
        public MigrationItemViewModel ParentFolder { get; set; }
        public string Name { get; protected set; }
        public string Path { get; }

        private bool? isChecked;
        public bool? IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.Set(ref this.isChecked, value);
            }
        }
        #endregion

        public MigrationItemViewModel(string path, bool? isCheck = false)
        {
            // isCheck defaults to false; null is also accepted and stored as the third state.
            this.IsChecked = isCheck;
            this.Path = path;
        }
    }
}
