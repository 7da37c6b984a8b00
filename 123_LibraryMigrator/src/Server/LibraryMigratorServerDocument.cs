/*
 * Server document that hosts the advanced migration WPF view and its view model inside the editor
 * form. It relays commands and selection changes between the host and the view model. The
 * constructor wires the view model events and creates the editor view. The view is bound, placed
 * in the form and added to the document only when Init is called. Dispose broadcasts a document
 * notification, then disposes the form and the view model.
 */
using System;
using System.Runtime.InteropServices;
using Melnotro.Controls.Wpf;
using DXP;
using LibraryMigrator.Contracts.Integration;
using LibraryMigrator.Contracts.Interfaces;
using LibraryMigrator.Server.ViewModels.AdvancedMigration;
using LibraryMigrator.Server.ViewModels.Interfaces.Views;
using RT_ClientServerInterface;

namespace LibraryMigrator.Server
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class LibraryMigratorServerDocument : ServerDocument, ILibraryMigratorServerDocument, IDisposable
    {
        private readonly IAdvancedMigrationView view;
        private readonly AdvancedMigrationViewModel viewModel;

        private readonly LibraryMigratorServerEditForm form;

        public AdvancedMigrationEditorView View { get; }

        public bool CanExportConfiguration => viewModel.CanExportConfiguration;

        public bool CanImportConfiguration => viewModel.CanImportConfiguration;

        public LibraryMigratorServerDocument(
            IServerModule argServerModule,
            LibraryMigratorServerEditForm form,
            IAdvancedMigrationView view,
            AdvancedMigrationViewModel viewModel,
            string kind,
            string fileName)
            : base(argServerModule, kind, fileName)
        {
            this.form = form;
            this.view = view;
            this.viewModel = viewModel;
            // Library selection changes and data refreshes are both reported to the attached views
            // as a selection change, through the handlers at the end of the class.
            this.viewModel.LibrarySelectionChanged += this.LibrarySelectionChangedHandler;
            this.viewModel.DataRefreshed += this.DataRefreshedHandler;
            View = new AdvancedMigrationEditorView(form, "LibraryMigrator", this);
        }

        public ILibraryMigratorEntity[] GetSelectedEntities()
        {
            // Returns null instead of throwing if the view model is null.
            return this.viewModel?.GetSelectedLibraries();
        }

        public void AddLibraries(string[] libraryPathes)
        {
            viewModel.AddLibraries(libraryPathes);
        }

        public void ExportConfiguration()
        {
            viewModel.ExportConfiguration();
        }

        public void ImportConfiguration()
        {
            viewModel.ImportConfiguration();
        }

        /// <summary>
        /// Loading and saving report success without reading or writing any file.
        /// </summary>
        protected override bool FileLoad()
        {
            return true;
        }

        protected override bool FileSave(string argKind)
        {
            return true;
        }

        internal void Init()
        {
            this.view.DataContext = this.viewModel;
            this.view.ViewLoaded += (s, ea) => { viewModel.OnViewLoaded(); };

            // The view must be a UserControl. Otherwise the as cast yields null and SetView throws
            // ArgumentNullException.
            this.form.SetView((System.Windows.Controls.UserControl)(this.view as System.Windows.Controls.UserControl));

            // The view is added and the notification is broadcast only after the WPF content has
            // been placed in the form.
            AddView(View);

            GlobalVars.Client.BroadcastNotification(
                new DocumentNotification(36, this, null));
        }

        public void Dispose()
        {
            GlobalVars.Client.BroadcastNotification(
                new DocumentNotification(2, this, null));

            form.Dispose();
            viewModel.Dispose();
        }

        private void LibrarySelectionChangedHandler(object sender, EventArgs e)
        {
            NotifyViews(new NotificationSelectionChanged());
        }

        private void DataRefreshedHandler(object sender, EventArgs e)
        {
            NotifyViews(new NotificationSelectionChanged());
        }
    }
}
