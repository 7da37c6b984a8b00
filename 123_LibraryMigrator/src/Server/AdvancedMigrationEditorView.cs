/*
 * Editor view that passes configuration export and import from the host on to the owning document.
 * Each member casts OwnerDocument to LibraryMigratorServerDocument. If the owner is any other
 * type, both Can properties return false and the Export and Import calls do nothing.
 */
using LibraryMigrator.Contracts.Interfaces;
using RT_ClientServerInterface;

namespace LibraryMigrator.Server
{
    public class AdvancedMigrationEditorView : DXP.ServerDocumentEditorView, ILibraryMigratorServerDocumentView
    {
        private readonly LibraryMigratorServerEditForm editForm;

        /// <summary>
        /// Keeps the concrete form that was also passed to the base constructor.
        /// </summary>
        public AdvancedMigrationEditorView(LibraryMigratorServerEditForm argFrm, string argViewName, IServerDocument argOwnerDocument)
            : base(argFrm, argViewName, argOwnerDocument)
        {
            editForm = argFrm;
        }

        public bool CanExportConfiguration
            => (this.OwnerDocument as LibraryMigratorServerDocument)?.CanExportConfiguration ?? false;

        public bool CanImportConfiguration
            => (this.OwnerDocument as LibraryMigratorServerDocument)?.CanImportConfiguration ?? false;

        public void ExportConfiguration()
        {
            (this.OwnerDocument as LibraryMigratorServerDocument)?.ExportConfiguration();
        }

        public void ImportConfiguration()
        {
            (this.OwnerDocument as LibraryMigratorServerDocument)?.ImportConfiguration();
        }
    }
}
