/*
 * A folder node whose child folders and files live in separate lists and are exposed together
 * through Items. It starts unchecked, and its expanded state raises change notifications through
 * Set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Melnotro.ProjectDialogs.UI.ViewModels.VcsMigrationConfirmDialog
{
    public class FolderViewModel : MigrationItemViewModel
    {
        #region properties  
        /// <summary>
        /// Union lists folders before files and yields an item present in both lists only once. It
        /// is recomputed on every enumeration.
        /// </summary>
        public IEnumerable<MigrationItemViewModel> Items => this.Folders.Union(this.Files);
        private bool isExpanded;
        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                this.Set(ref this.isExpanded, value);
            }
        }
        public List<MigrationItemViewModel> Folders { get; set; } = new List<MigrationItemViewModel>();
        public List<MigrationItemViewModel> Files { get; set; } = new List<MigrationItemViewModel>();
        #endregion

        public FolderViewModel(string path)
            : base(path, false)
        {
            // GetFileName keeps the last path segment: "C:\work\proj" gives "proj", while a path
            // ending in a separator gives an empty name.
            this.Name = System.IO.Path.GetFileName(path);
        }
    }
}
