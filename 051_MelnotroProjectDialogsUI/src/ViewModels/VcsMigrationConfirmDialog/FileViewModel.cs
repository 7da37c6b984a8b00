/*
 * A file entry in the migration tree. It holds its file name, a project-file flag from
 * VcsMigrationHelper, and an icon path computed on first access.
 */
using System.IO;
using Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers;
using System;

namespace Melnotro.ProjectDialogs.UI.ViewModels.VcsMigrationConfirmDialog
{
    public class FileViewModel : MigrationItemViewModel
    {
        public bool IsProject { get; }
        public Lazy<string> IconPath { get; }

        public FileViewModel(string path, bool isChecked)
            : base(path, isChecked)
        {
            this.Name = System.IO.Path.GetFileName(path);
            // Lazy defers GetIconPath until IconPath.Value is first read, and then runs it only
            // once.
            IconPath = new Lazy<string>(this.GetIconPath);
            IsProject = VcsMigrationHelper.IsProjectFile(path);
        }

        private string GetIconPath()
        {
            // Maps the full path to a document kind, passing true, then maps that kind to an icon
            // path.
            return
                ConfirmSaveHelper.GetIconPathFromDocumentKind(
                    ConfirmSaveHelper.GetDocumentKindFromFullPath(Path, true));
        }
    }
}
