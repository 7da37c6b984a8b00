/*
 * Backs a WPF export dialog: it loads period and snapshot options from the settings object, fills
 * one revision list shown through two sorted, filtered views, and writes the choices back on OK or
 * Export. The two views filter against each other, so the From list holds revisions up to the
 * chosen To and the To list holds those after the chosen From, and each selected-revision setter
 * refreshes the opposite view. Export checks the server connection, confirms that the generator's
 * document has comment threads, asks for a target file, then runs the generator and opens the
 * result. SetView must be called before OK and Close can act on a window.
 */
using Melnotro.Comments.Contracts;
using Rt_Comments.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Melnotro.Comments.Exporter.UI.Models;
using Melnotro.Controls.Wpf;
using Window = System.Windows.Window;
using GlobalVars = EDP.GlobalVars;
using DXP;
using EDP;
using RT_CommonInterfaces;
using RT_Outputs;
using RT_Workspace;

namespace Melnotro.Comments.Exporter.UI.ViewModels
{
    public class ExportSettingsDialogViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Serves as the save dialog's default extension and as the extension of the fallback file
        /// name.
        /// </summary>
        private const string FileExtPDF = "pdf";

        /// <summary>
        /// Read once during construction and written back by both OK and Export; the two GUIDs
        /// choose which releases are loaded and which comment provider is queried.
        /// </summary>
        private readonly IExportCommentsSettings settings;
        private readonly string managedProjectGUID;
        private readonly string vaultGUID;

        /// <summary>
        /// Supplies the document path and file names and runs the export itself; when it is null,
        /// Export does nothing at all.
        /// </summary>
        private readonly IOutputGenerator outputGenerator;

        /// <summary>
        /// Stays null until SetView is called, and until then OK only writes settings and Close
        /// does nothing.
        /// </summary>
        private Window view = null;

        /// <summary>
        /// The single list behind both views, so both pickers sort and filter the same entries.
        /// </summary>
        private ObservableCollectionEx<RevisionModel> releases;

        /// <summary>
        /// The setters do not keep this pair opposite; only ReadFromSettings sets them as
        /// complements, and WriteToSettings looks at IsAllTime alone.
        /// </summary>
        private bool isAllTime;
        private bool isSpecificRevisions;
        private bool includeEntireDesignSnapshot;
        private bool includeOriginalDesignSnapshot;

        /// <summary>
        /// Each setter refreshes the opposite view, so that view's filter sees the new bound.
        /// </summary>
        private RevisionModel selectedRevisionFrom;
        private RevisionModel selectedRevisionTo;

        public ExportSettingsDialogViewModel(IExportCommentsSettings settings,
            string managedProjectGUID, string vaultGUID,
            IOutputGenerator outputGenerator)
        {
            this.settings = settings;
            this.managedProjectGUID = managedProjectGUID;
            this.vaultGUID = vaultGUID;
            this.outputGenerator = outputGenerator;

            releases = new ObservableCollectionEx<RevisionModel>();
            
            // Each picker gets its own view with its own filter over the shared list, both sorted
            // by ReleaseDate ascending.
            RevisionsFromSource = new CollectionViewSource { Source = releases }.View;
            RevisionsFromSource.SortDescriptions.Add(new SortDescription(nameof(RevisionModel.ReleaseDate), ListSortDirection.Ascending));
            RevisionsFromSource.Filter = FilterFrom;

            RevisionsToSource = new CollectionViewSource { Source = releases }.View;
            RevisionsToSource.SortDescriptions.Add(new SortDescription(nameof(RevisionModel.ReleaseDate), ListSortDirection.Ascending));
            RevisionsToSource.Filter = FilterTo;

            ExportCommand = new SimpleCommand(DoExport);
            OKCommand = new SimpleCommand(DoOK);
            CloseCommand = new SimpleCommand(DoClose);

            // Must run after both views exist, because LoadReleases moves their current items.
            Initialize();
        }

        /// <summary>
        /// Keeps the empty entry and, once a real From is chosen, only revisions strictly after it;
        /// with From at 45000.5, an entry at 45000.5 or earlier is hidden.
        /// </summary>
        private bool FilterTo(object i)
        {
            if (!(i is RevisionModel model))
                return false;

            return model.IsEmpty || SelectedRevisionFrom == null ||
                   SelectedRevisionFrom.IsEmpty || model.ReleaseDate > SelectedRevisionFrom.ReleaseDate;
        }

        /// <summary>
        /// Uses "on or before", unlike FilterTo's "after", so From may share To's date while To
        /// must be later than From; items that are not RevisionModel are hidden.
        /// </summary>
        private bool FilterFrom(object i)
        {
            if (!(i is RevisionModel model))
                return false;

            return model.IsEmpty || SelectedRevisionTo == null ||
                   SelectedRevisionTo.IsEmpty || model.ReleaseDate <= SelectedRevisionTo.ReleaseDate;
        }

        public ICollectionView RevisionsFromSource { get; }
        public ICollectionView RevisionsToSource { get; }

        public void SetView(Window view)
        {
            this.view = view;
        }

        private void ReadFromSettings()
        {
            IncludeEntireDesignSnapshot = settings.GetIncludeEntireDesign();
            IncludeOriginalDesignSnapshot = settings.GetIncludeOriginalScreenshot();
            // A non-zero value in either bound means a range was saved; zero in both means all
            // time.
            IsSpecificRevisions = settings.GetPeriodFrom() != 0 || settings.GetPeriodTo() != 0;
            IsAllTime = !IsSpecificRevisions;
        }

        private void Initialize()
        {
            ReadFromSettings();
            LoadReleases();
        }

        private void LoadReleases()
        {
            Models.Releases.ReloadReleases(releases, vaultGUID, managedProjectGUID, true);

            // Compares through DateTime, which FromOADate rounds to the millisecond, so release
            // dates that differ by less than that still match; when nothing matches,
            // FirstOrDefault yields null.
            var from = releases.FirstOrDefault(r =>
                DateTime.FromOADate(r.ReleaseDate).Equals(DateTime.FromOADate(settings.GetPeriodFrom())));

            var to = releases.FirstOrDefault(r =>
                DateTime.FromOADate(r.ReleaseDate).Equals(DateTime.FromOADate(settings.GetPeriodTo())));

            RevisionsFromSource.MoveCurrentTo(from);
            RevisionsToSource.MoveCurrentTo(to);
        }

        private void DoClose()
        {
            // Closes without calling WriteToSettings, so choices made since opening are not saved.
            view?.Close();
        }

        private void WriteToSettings()
        {
            settings.SetIncludeEntireDesign(IncludeEntireDesignSnapshot);
            settings.SetIncludeOriginalScreenshot(IncludeOriginalDesignSnapshot);

            // A zero period bound stands for "no limit", so all time and the empty entry both
            // write zero, as does a revision that was never selected.
            settings.SetPeriodFrom(IsAllTime || selectedRevisionFrom == null || selectedRevisionFrom.IsEmpty ? 0 : SelectedRevisionFrom.ReleaseDate);
            settings.SetPeriodTo(IsAllTime || selectedRevisionTo == null || selectedRevisionTo.IsEmpty ? 0 : SelectedRevisionTo.ReleaseDate);
        }

        private void DoOK()
        {
            // Settings are saved before the window closes, and DialogResult true tells the caller
            // the choices were accepted.
            WriteToSettings();

            if (view != null)
            {
                view.DialogResult = true;
                view.Close();
            }
        }

        /// <summary>
        /// Returns true only when the user confirms a file, which is then stored as an absolute
        /// path in the explicit target name; on cancel the stored name is left unchanged.
        /// </summary>
        private bool SelectTargetFilename()
        {
            // Tries three sources in turn: the explicit target name, the first predicted output
            // name, and the generator's name with a pdf extension.
            string filePath = outputGenerator.GetExplicitTargetFileName();
            if (string.IsNullOrEmpty(filePath))
            {
                ADStrings strings = new ADStrings();
                outputGenerator.PredictOutputFileNames(strings);

                if (strings.GetCount() > 0)
                    filePath = strings.GetItem(0);

                if (string.IsNullOrEmpty(filePath))
                    filePath = Path.ChangeExtension(outputGenerator.GetName(), FileExtPDF);
            }

            using (var dlg = new System.Windows.Forms.SaveFileDialog
            {
                Title = @"Select file for export",
                Filter = @"PDF files (*.pdf)|*.pdf|All files (*.*)|*.*",
                DefaultExt = FileExtPDF,
                InitialDirectory = Path.GetDirectoryName(filePath),
                RestoreDirectory = false,
                FileName = Path.GetFileName(filePath)
            })
            {
                bool accepted = dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                if (accepted)
                {
                    outputGenerator.SetExplicitTargetFileName(Path.GetFullPath(dlg.FileName));
                }

                return accepted;
            }
        }

        private bool CheckServerConnection()
        {
            if (Edms.IsConnectedToServer())
            {
                return true;
            }

            // If the factory or the dialog is null, nothing is shown and the recheck below decides
            // the result.
            GlobalVars.EDPWorkspace.DM_GetProjectDialogsFactory()?.
                CreateServerConnectionDialog()?.Run();

            return Edms.IsConnectedToServer();
        }

        private IEnumerable<Melnotro.Comments.Contracts.Model.DocumentIdentity> BuildDocumentFilter()
        {
            // Yields null when the path does not resolve to a workspace document; otherwise yields
            // a one-element filter for that document.
            var path = outputGenerator.GetDocumentPath();
            var document = GlobalVars.EDPWorkspace.DM_GetDocumentFromPath(path);
            if (document == null)
                return null;

            var identity = Melnotro.Comments.Contracts.Model.DocumentIdentityRules.GetIdentity(document);
            return new[] { identity };
        }

        /// <summary>
        /// A missing resolver, service or provider yields false, which ExportAsync reports as no
        /// comments; an exception from any step reaches ExportAsync's catch.
        /// </summary>
        private async Task<bool> HasComments()
        {
            var resolver = EDP.Utils.GetCommentServerModule() as Melnotro.Comments.Contracts.Services.ICommentTypeResolver;
            if (resolver == null)
                return false;

            var service = resolver.Resolve<ICommentServiceInternal>();
            if (service == null)
                return false;

            var provider = service.GetProvider(managedProjectGUID);
            if (provider == null)
                return false;

            var threads = await provider.GetCommentThreads(BuildDocumentFilter(), false, true);
            return threads.Count > 0;
        }

        /// <summary>
        /// Runs as async void from DoExport. A failed connection or a cancelled file choice ends it
        /// without a message, while a thrown error or an empty comment set shows a message titled
        /// with the generator's name.
        /// </summary>
        private async void ExportAsync()
        {
            if (!CheckServerConnection())
                return;

            bool hasComments;
            try
            {
                hasComments = await HasComments();
            }
            catch (Exception ex)
            {
                DXP.Utils.ShowError(ex.Message, outputGenerator.GetName());
                return;
            }
            if (!hasComments)
            {
                DXP.Utils.ShowError("There are no comments to export", outputGenerator.GetName());
                return;
            }

            if (!SelectTargetFilename())
                return;

            // Opens the file only when the generator reports success, using the path chosen in
            // SelectTargetFilename.
            if (outputGenerator.RunGenerator())
            {
                DXP.Utils.DXPNavigateTo(outputGenerator.GetExplicitTargetFileName());
            }
        }

        /// <summary>
        /// Saves the current choices before exporting and leaves the dialog open; with no
        /// generator, even the settings write is skipped.
        /// </summary>
        private void DoExport()
        {
            if (outputGenerator == null)
                return;

            WriteToSettings();

            ExportAsync();
        }


        public ICommand ExportCommand { get; }
        public ICommand OKCommand { get; }
        public ICommand CloseCommand { get; }

        public bool IsAllTime
        {
            get { return isAllTime; }
            set
            {
                Set(ref isAllTime, value);
            }
        }

        public bool IsSpecificRevisions
        {
            get { return isSpecificRevisions; }
            set
            {
                Set(ref isSpecificRevisions, value);
            }
        }

        public bool IncludeEntireDesignSnapshot
        {
            get { return includeEntireDesignSnapshot; }
            set
            {
                Set(ref includeEntireDesignSnapshot, value);
            }
        }

        public bool IncludeOriginalDesignSnapshot
        {
            get { return includeOriginalDesignSnapshot; }
            set
            {
                Set(ref includeOriginalDesignSnapshot, value);
            }
        }

        public RevisionModel SelectedRevisionFrom
        {
            get { return selectedRevisionFrom; }
            set
            {
                Set(ref selectedRevisionFrom, value);
                // Re-runs FilterTo on every To entry against the new From.
                RevisionsToSource.Refresh();
            }
        }

        public RevisionModel SelectedRevisionTo
        {
            get { return selectedRevisionTo; }
            set
            {
                Set(ref selectedRevisionTo, value);
                RevisionsFromSource.Refresh();
            }
        }
    }
}
