/*
 * Backs the dialog that picks which files of one or more version-controlled projects to add,
 * commit or update. Setting Projects rebuilds the tree: each project's files are gathered
 * recursively through a files provider and folder service, turned into a TreeItem tree, and given
 * icons, statuses and initial tri-state check marks. VCS notifications then update item statuses
 * through a path-keyed map that the rebuild fills. Compare commands start an asynchronous local
 * comparison whose result comes back through Handle, and closing the dialog or disposing it ends
 * any comparison still pending. GetSelectedFiles collects the checked file paths after the dialog
 * closes.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Wpf;
using Melnotro.VersionControl.Contracts;
using Melnotro.VersionControl.Contracts.Interfaces;
using Melnotro.VersionControl.Contracts.Interfaces.Models;
using Melnotro.VersionControl.Contracts.Interfaces.Tree;
using Melnotro.VersionControl.Contracts.Interfaces.ViewModels;
using Melnotro.VersionControl.Contracts.IoC;
using Melnotro.VersionControl.Contracts.Models;
using Melnotro.VersionControl.Contracts.Models.Dialogs;
using Melnotro.VersionControl.Contracts.Models.Tree;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Linq.Expressions;
using Melnotro.VersionControl.Wpf.Properties;
using DevExpress.Xpf.Core;
using DevExpress.XtraPrinting.Native;
using System.Collections.ObjectModel;
using RT_ClientServerInterface;
using RT_VcsInterfaces;
using RT_VCSFileNames;
using IExternalFiles = Melnotro.VersionControl.Contracts.Interfaces.Models.IExternalFiles;


namespace Melnotro.VersionControl.Wpf.ViewModels
{
    public partial class AddProjectToVcsViewModel : NotifyPropertyChangedBase, IAddProjectToVcsViewModel, IDialogViewModel, IDisposable, IDXPLocalComparisonCallback
    {
        /// <summary>
        /// Name of the server module whose presence IsProjectHistoryEnabled checks.
        /// </summary>
        private const string ServerNameProjectHistory = "ProjectHistory";
        private const string PcbDocExtension = "PcbDoc";
        private const string SchDocExtension = "SchDoc";
        private const string BomDocExtension = "BomDoc";

        private readonly IVcsFileService vcsFileService;
        private readonly IVcsFolderService vcsFolderService;
        private readonly IVcsProjectService vcsProjectService;
        private readonly ITreeBuilderService<TreeItem> treeBuilder;
        private readonly IIconFileImageExtractorService fileIconService;
        private readonly DXP.VcsNotificationHandler notificationHandler;

        private bool? dialogResult;
        private string comment = string.Empty;
        private bool isKeepCheckedOut;
        private bool isShowCommentSection;
        private bool isShowCheckOutSection;
        private bool isBusyPrepareCompare;
        /// <summary>
        /// Handle of the comparison started by BeginPrepareCompare, kept so it can be terminated on
        /// cancel, close or dispose.
        /// </summary>
        private IDXPLocalComparisonResult pendingComparisonResult;
        private IReadOnlyCollection<IVcsProjectInfo> projects;
        private bool hideProjectFilesNotInProject;
        /// <summary>
        /// Maps each tree item's full path to its item, for status updates. It is replaced for each
        /// project in RefreshProjectItems, so after a rebuild it holds the items of the last
        /// project processed.
        /// </summary>
        private Dictionary<string, TreeItem> treeItems;
        private bool isInternalVcs;

        public bool IsCommitAvailable { get; private set; }


        public event EventHandler<WpfServerDialogResultArgs> OnDialogResultSet;

        /// <summary>
        /// Refreshes the status text of each listed file that has a tree item; names with no entry
        /// in the map are skipped, and the lookup uses the map's default case-sensitive key
        /// comparison.
        /// </summary>
        private void NotifyStatusChanges(string[] fileNames)
        {
            foreach (string f in fileNames)
            {
                TreeItem i;
                if (treeItems.TryGetValue(f, out i))
                {
                    i.Status = vcsProjectService.GetFileStatusStringInCurrentProject(f);
                }
            }
        }

        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                // A comparison still running when the dialog closes is terminated first, so its
                // callback does not arrive for a closed dialog.
                if (IsBusyPrepareCompare)
                {
                    TerminatePendingComparison();
                }
                // The result event is raised only when Set reports that the value actually
                // changed, so assigning the same result twice notifies once.
                if (Set(ref dialogResult, value, nameof(DialogResult)))
                    OnDialogResultSet?.Invoke(this, new WpfServerDialogResultArgs(value));
            }
        }

        public bool IsKeepCheckedOut
        {
            get { return isKeepCheckedOut; }
            set { Set(ref isKeepCheckedOut, value, nameof(IsKeepCheckedOut)); }
        }

        public string Comment
        {
            get { return comment; }
            set { Set(ref comment, value, nameof(Comment)); }
        }

        public bool IsTasksSupported => vcsProjectService?.IsTasksSupported() ?? false;

        public bool IsBusyPrepareCompare
        {
            get { return isBusyPrepareCompare; }
            set { Set(ref isBusyPrepareCompare, value, nameof(IsBusyPrepareCompare)); }
        }

        public IReadOnlyCollection<IVcsProjectInfo> Projects
        {
            get { return projects; }
            set
            {
                // Rebuilds the tree before registering for notifications, so statuses arriving
                // afterwards find the new items; nothing is rebuilt or registered when the same
                // collection is assigned again.
                if (Set(ref projects, value, nameof(Projects)))
                {
                    RefreshProjectItems();
                    notificationHandler.RegisterHandler();
                }
            }
        }


        public ObservableCollection<TreeItem> ProjectItems { get; set; } = new ObservableCollection<TreeItem>();


        public bool IsShowCommentSection
        {
            get { return isShowCommentSection; }
            set { Set(ref isShowCommentSection, value, nameof(IsShowCommentSection)); }
        }

        public bool HideProjectFilesNotInProject
        {
            get { return hideProjectFilesNotInProject; }
            set { Set(ref hideProjectFilesNotInProject, value, nameof(HideProjectFilesNotInProject)); }
        }

        public bool IsShowCheckOutSection
        {
            get { return isShowCheckOutSection; }
            set { Set(ref isShowCheckOutSection, value, nameof(IsShowCheckOutSection)); }
        }

        /// <summary>
        /// True only when both commit and push are offered, so the dialog can show both actions.
        /// </summary>
        public bool IsMultiActions
        {
            get { return IsCommitAvailable && IsPushAvailable; }
        }

        public ICommand OKCommand { get; private set; }

        public ICommand AlternativeOKCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand SelectProjectDocumentsCommand { get; private set; }

        public ICommand CancelCompareCommand { get; private set; }

        public ICommand CompareSchCommand { get; private set; }

        public ICommand ComparePcbCommand { get; private set; }

        public ICommand CompareBomCommand { get; private set; }

        public ICommand CompareFromHistoryCommand { get; private set; }

        public string ProjectFullPath { get; set; }

        public DialogType DialogType { get; set; }

        public IEnumerable<string> SelectedFilesList { get; set; }

        public IEnumerable<string> DuplicatedProjectFiles { get; set; }

        public bool IsSaveToServerDialog { get; set; }

        public List<WarningViewModel> Warnings { get; private set; }

        public bool ShowWarning
        {
            get => GetWarningsCount() > 0;
        }

        public bool ShowWarningPoints
        {
            get => GetWarningsCount() > 1;
        }

        public ExternalFilesWarningViewModel ExternalFilesWarning { get; set; } = new ExternalFilesWarningViewModel(null);

        public DuplicatedProjectFilesWarningViewModel DuplicatedProjectFilesWarning { get; set; } = new DuplicatedProjectFilesWarningViewModel(null);

        public ExternalRepoStructureWarningViewModel ExternalRepoStructureWarning { get; set; } = new ExternalRepoStructureWarningViewModel(false);

        /// <summary>
        /// Counts only warnings that are non-null and visible; an absent list counts as zero.
        /// ShowWarning needs at least one, and ShowWarningPoints needs at least two.
        /// </summary>
        private int GetWarningsCount()
        {
            List<WarningViewModel> warnings = Warnings;
            if(warnings == null)
            {
                return 0;
            }
            return warnings.Count(w => w?.IsVisible ?? false);
        }
		
        public BitmapImage SchDocIcon { get; }

        public BitmapImage PcbDocIcon { get; }

        public BitmapImage BomDocIcon { get; }


        private TreeItem Root
        {
            get { return ProjectItems.FirstOrDefault(); }
        }

        public AddProjectToVcsViewModel(IVcsFileService vcsFileService, IVcsFolderService vcsFolderService,
            IVcsProjectService vcsProjectService, IFileSystemService fileSystemService, ITreeBuilderService<TreeItem> treeBuilder, IIconFileImageExtractorService fileIconService)
        {
            this.vcsFileService = vcsFileService;
            this.vcsFolderService = vcsFolderService;
            this.treeBuilder = treeBuilder;
            this.fileIconService = fileIconService;
            this.vcsProjectService = vcsProjectService;

            // The icons come from file names that carry only the document extension, so each icon
            // is looked up by file type alone.
            SchDocIcon = fileIconService.GetImageFromFileName($"dummy.{SchDocExtension}", false);
            PcbDocIcon = fileIconService.GetImageFromFileName($"dummy.{PcbDocExtension}", false);
            BomDocIcon = fileIconService.GetImageFromFileName($"dummy.{BomDocExtension}", false);

            InitializeCommands();

            notificationHandler = new DXP.VcsNotificationHandler(Handler);
            // Handler receives the notifications once RegisterHandler is called from the Projects
            // setter.
            notificationHandler.WithCode(2);
            IsPcbCompareSupported = vcsProjectService.IsPcbCompareLocalChangesSupported();
            IsSchCompareSupported = vcsProjectService.IsSchCompareLocalChangesSupported();
            IsBomCompareSupported = vcsProjectService.IsBomCompareLocalChangesSupported();
            // Null propagation means a missing current project or vault compares unequal to the
            // internal Git type and leaves isInternalVcs false.
            isInternalVcs = vcsProjectService.GetCurrentVcsProject()?.DesignVault()?.GetRepositoryType() == TRepositoryType.eDesignRepo_InternalGit;
            // The three warning models created by the field initializers are listed here; the Set
            // methods below re-initialize these same instances, so the list stays current.
            Warnings = new List<WarningViewModel> { ExternalFilesWarning, DuplicatedProjectFilesWarning, ExternalRepoStructureWarning };
        }

        private void Handler(IVCSNotification argNotification)
        {
            // Splitting on both newline characters with empty entries removed turns a
            // CRLF-separated list such as "a\r\nb" into ["a", "b"]; a null name list becomes an
            // empty array.
            var events = argNotification.GetFileNames()?.Split(Environment.NewLine.ToCharArray(),
                StringSplitOptions.RemoveEmptyEntries);

            NotifyStatusChanges(events ?? new string[0]);
        }

        /// <summary>
        /// Returns a fresh container from the IoC container, empty when there is no tree. Only
        /// items whose IsChecked is exactly true and that are files are added; folders and
        /// partially checked (null) items are skipped.
        /// </summary>
        public IVcsFileNames GetSelectedFiles()
        {
            var sfn = Container.Resolve<IVcsFileNames>();
            if (Root == null)
            {
                return sfn;
            }

            foreach (var item in Root.SelfAndDescendants()
                .Where(item => item.IsChecked.HasValue && item.IsChecked.Value))
            {
                if (item.IsFile)
                {
                    sfn.Add(item.FullPath);
                }
            }

            return sfn;
        }

        private void InitializeCommands()
        {
            OKCommand = new RelayCommand<object>(x => OKCommandExecute());
            AlternativeOKCommand = new RelayCommand<object>(x => AlternativeOKCommandExecute());
            CancelCommand = new RelayCommand<object>(x => CancelCommandExecute());
            // Can execute only once a tree exists.
            SelectProjectDocumentsCommand = new RelayCommand<object>(SelectProjectDocumentsCommandAction, x => Root != null);
            CancelCompareCommand = new SimpleCommand(CancelCompareCommandExecute);
            CompareSchCommand = new RelayCommand<TLocalComparisonRevisionType>(CompareSchExecute);
            ComparePcbCommand = new RelayCommand<TLocalComparisonRevisionType>(ComparePcbExecute);
            CompareBomCommand = new RelayCommand<TLocalComparisonRevisionType>(CompareBomExecute);
            CompareFromHistoryCommand = new RelayCommand<TLocalComparisonDocumentType>(CompareFromHistoryExecute);
        }

        /// <summary>
        /// After a Yes confirmation, asks the project history module to open with the chosen
        /// compare mode and closes the dialog with a false result. For a schematic in project
        /// C:\P\x.PrjPcb the arguments read
        /// "ObjectKind=Project|DocumentPath=C:\P\x.PrjPcb|CompareMode=SCH"; any other document type
        /// leaves the mode empty after the final separator.
        /// </summary>
        private void CompareFromHistoryExecute(TLocalComparisonDocumentType documentType)
        {
            if (MessageBox.ConfirmNoYes(Resources.SaveToServerCompare_OpenProjectHistory, Resources.SaveToServerCompare_OpenProjectHistory_Caption))
            {
                string compareMode = "";
                switch (documentType)
                {
                    case TLocalComparisonDocumentType.eLocalComparisonDocument_Sch: compareMode = "CompareMode=SCH"; break;
                    case TLocalComparisonDocumentType.eLocalComparisonDocument_Pcb: compareMode = "CompareMode=PCB"; break;
                    case TLocalComparisonDocumentType.eLocalComparisonDocument_BOM: compareMode = "CompareMode=BOM"; break;
                }
                string projectPath = vcsProjectService.GetCurrentDxpProjectFilePath();
                string arguments = $"ObjectKind=Project|DocumentPath={projectPath}|{compareMode}";
                DXP.Utils.MessageRouterSendCommandToModule("ProjectHistory:ShowProjectHistory", arguments, null);
                DialogResult = false;
            }
        }
        private void ComparePcbExecute(TLocalComparisonRevisionType revisionType)
        {
            BeginPrepareCompare(TLocalComparisonDocumentType.eLocalComparisonDocument_Pcb, revisionType);
        }

        private void CompareSchExecute(TLocalComparisonRevisionType revisionType)
        {
            BeginPrepareCompare(TLocalComparisonDocumentType.eLocalComparisonDocument_Sch, revisionType);
        }

        private void CompareBomExecute(TLocalComparisonRevisionType revisionType)
        {
            BeginPrepareCompare(TLocalComparisonDocumentType.eLocalComparisonDocument_BOM, revisionType);
        }

        public bool IsProjectHistoryEnabled => DXP.GlobalVars.Client?.GetServerModuleByName(ServerNameProjectHistory) != null;
        /// <summary>
        /// Pre-commit comparison is offered only for internal Git repositories and only when at
        /// least one document kind supports comparing local changes.
        /// </summary>
        public bool IsPrecommitCompareAvailable => isInternalVcs && (IsPcbCompareSupported || IsSchCompareSupported || IsBomCompareSupported);

        public bool IsPcbCompareSupported { get; }
        public bool IsSchCompareSupported { get; }
        public bool IsBomCompareSupported { get; }

        /// <summary>
        /// Starts comparing the local project with its last revision, with this object as the
        /// callback that receives the result in Handle. If the workspace manager module is missing
        /// or does not implement the helper interface, nothing starts and the busy flag stays
        /// false.
        /// </summary>
        private void BeginPrepareCompare(TLocalComparisonDocumentType documentType, TLocalComparisonRevisionType revisionType)
        {
            if (!(DXP.GlobalVars.Client.GetServerModuleByName("WorkspaceManager") is IDXPWorkspaceHelper wmHelper))
            {
                return;
            }
            string projectFullPath = vcsProjectService.GetCurrentDxpProjectFilePath();
            pendingComparisonResult = wmHelper.CompareLocalProjectWithLastRevision(projectFullPath, revisionType, documentType, false, this);

            IsBusyPrepareCompare = true;
        }

        /// <summary>
        /// Callback from the comparison. Results that are null or not yet done are ignored; a
        /// finished one clears the busy flag and, when unsuccessful, shows its error message.
        /// </summary>
        public void Handle([In, MarshalAs(UnmanagedType.Interface)] IDXPLocalComparisonResult argResult)
        {
            if (argResult == null || !argResult.GetIsDone())
            {
                return;
            }

            IsBusyPrepareCompare = false;
            if (!argResult.GetIsSuccess())
            {
                DXP.Utils.ShowError(argResult.GetErrorMessage(), string.Empty);
            }
        }
        private void CancelCompareCommandExecute()
        {
            // Clears the busy flag before terminating, so the UI leaves the busy state even when
            // no comparison handle is held.
            IsBusyPrepareCompare = false;
            TerminatePendingComparison();
        }

        /// <summary>
        /// Terminates at most once: the handle is cleared after Terminate, so later calls from
        /// DialogResult or Dispose do nothing.
        /// </summary>
        private void TerminatePendingComparison()
        {
            if (pendingComparisonResult != null)
            {
                pendingComparisonResult.Terminate();
                pendingComparisonResult = null;
            }
        }

        private void AlternativeOKCommandExecute()
        {
            // Push is switched off before the result is set, so listeners of OnDialogResultSet
            // already see IsPushAvailable as false.
            IsPushAvailable = false;
            DialogResult = true;
        }

        /// <summary>
        /// Checks every tree item, folders included, that the project service reports as a document
        /// of ProjectFullPath. It only sets check marks and never clears any, and it does nothing
        /// without a service, a tree or a project path.
        /// </summary>
        private void SelectProjectDocumentsCommandAction(object obj)
        {
            if (vcsProjectService != null && Root != null && !String.IsNullOrEmpty(ProjectFullPath))
            {
                IEnumerable<TreeItem> items = Root.SelfAndDescendants().Where(t => vcsProjectService.IsDocumentInProject(ProjectFullPath, t.FullPath));
                foreach (var item in items)
                {
                    item.IsChecked = true;
                }
            }
        }

        private void OKCommandExecute()
        {
            DialogResult = true;
        }

        private void CancelCommandExecute()
        {
            DialogResult = false;
        }

        /// <summary>
        /// Rebuilds ProjectItems with one root per project; an empty or null project list leaves
        /// the current tree as it is.
        /// </summary>
        private void RefreshProjectItems()
        {
            if ((Projects == null) || !Projects.Any())
            {
                return;
            }

            bool isPcbCommitted = false;
            ProjectItems.Clear();

            foreach (var projectInfo in Projects)
            {
                var itemContainer = GetItemsForDisplay(projectInfo);

                // For update dialogs every project makes update available; otherwise the branch
                // below decides commit availability.
                if (this.DialogType == DialogType.Update)
                {
                    IsUpdateAvailable = true;
                }
                else
                {
                    // Only the first project, and only when push is available, derives commit
                    // availability from file statuses; every other case sets it to true. A file
                    // qualifies when any status is other than NOTHING or UPTODATE, or when none is
                    // UPTODATE. Statuses [UPTODATE, MODIFIED] qualify through the first test,
                    // [NOTHING] through the second, and [UPTODATE] alone does not.
                    if (this.IsPushAvailable && !isPcbCommitted)
                    {
                        IsCommitAvailable = itemContainer.Files.Any(model =>
                        {
                            var values = model.Status.GetValues();
                            var hasFilesNotInProject = values.Any(status => status != TVCSStatus.eVCSStatus_NOTHING && status != TVCSStatus.eVCSStatus_UPTODATE);
                            var hasFilesForCommit = !values.Contains(TVCSStatus.eVCSStatus_UPTODATE);
                            return hasFilesNotInProject || hasFilesForCommit;
                        });
                        IsShowCommentSection = IsCommitAvailable;
                        isPcbCommitted = true;
                    }
                    else
                    {
                        IsCommitAvailable = true;
                    }
                }

                // Keys ignore case, so later lookups by tree path match regardless of letter case;
                // two files whose names differ only in case make ToDictionary throw.
                var dict = itemContainer.Files.ToDictionary(model => model.FullName,
                    model => model, StringComparer.OrdinalIgnoreCase);

                // Every file path must start with the project folder plus one separator: with
                // folder C:\P, the path C:\P\sub\a.SchDoc becomes sub\a.SchDoc for the tree
                // builder.
                var fileItems = dict.Keys.Select(i => i.Substring(projectInfo.ProjectFolder.Length + 1));

                var projectFolderTree = treeBuilder.BuildTree(fileItems, projectInfo.ProjectFolder);
                var root = new TreeItem
                {
                    Name = projectInfo.ProjectFolder,
                    FullPath = projectInfo.ProjectFolder,
                    ChildItems = projectFolderTree,
                };

                // The folder branch below reads its children's IsChecked and IsInProject, so the
                // reversed order is what lets children be filled in before their parent.
                treeItems = root.SelfAndDescendants().Reverse().ToDictionary(item => item.FullPath, item => item);

                treeItems.Values.ForEach(x =>
                {
                    FileModel by;
                    dict.TryGetValue(x.FullPath, out by);

                    if (by != null)
                    {
                        x.Icon = by.Icon;
                        x.Status = by.StatusString;
                        x.SortPriority = 1;
                        x.IsFile = true;
                        x.IsInProject = vcsProjectService.IsDocumentInProject(projectInfo.ProjectFullPath, x.FullPath);
                        // A file starts checked only if it is in the project or modified, and, in
                        // the save-to-server dialog with a selection list, only if its path is in
                        // that list. A modified file outside the project is checked when there is
                        // no list, but unchecked when a list omits it.
                        x.IsChecked = (!IsSaveToServerDialog || SelectedFilesList == null ||
                                        SelectedFilesList.Contains(x.FullPath)) &&
                                        (x.IsInProject || by.Status.ContainsValue(TVCSStatus.eVCSStatus_MODIFIED));

                    }
                    else
                    {
                        x.SortPriority = 0;
                        x.IsInProject = x.ChildItems.Any(item => item.IsInProject);

                        // Folder check state is tri-state: true when all children are checked,
                        // false when all are unchecked, and null when they are mixed or any child
                        // is null. A folder with no children counts as all checked.
                        if (x.ChildItems.All(item => item.IsChecked != null && item.IsChecked.Value))
                        {
                            x.IsChecked = true;
                        }
                        else if (x.ChildItems.All(item => item.IsChecked != null && !item.IsChecked.Value))
                        {
                            x.IsChecked = false;
                        }
                        else
                        {
                            x.IsChecked = null;
                        }
                    }

                    // Only branches that contain project documents start expanded.
                    x.IsExpanded = x.IsInProject;
                });

                // Projects with no files produce no root in the tree.
                if (root.ChildItems.Any())
                {
                    ProjectItems.Add(root);
                }
            }
        }

        private delegate ICollection<FileModel> FilesProvider(string folder, bool hideNotInProject, string projectFullPath);

        public bool IsPushAvailable { get; set; }

        public bool IsUpdateAvailable { get; set; }

        public bool IsFileSelectionAvailable => IsUpdateAvailable || IsCommitAvailable;

        /// <summary>
        /// Collects the project folder's own files and then, depth first, the files of every
        /// subfolder into one flat file list. Folders records only top-level subfolders that
        /// contain files somewhere below them.
        /// </summary>
        private DisplayItemsContainer GetItemsForDisplay(IVcsProjectInfo projectInfo)
        {
            FilesProvider filesProvider = GetFilesProvider();
            var projectFiles = filesProvider(projectInfo.ProjectFolder, HideProjectFilesNotInProject, projectInfo.ProjectFullPath);
            var result = new DisplayItemsContainer(true);
            result.Files.AddRange(projectFiles);

            var subFolders = vcsFolderService.GetFolders(projectInfo.ProjectFolder, true);
            foreach (var subFolder in subFolders)
            {
                if (FillSubFolders(subFolder, result, filesProvider, projectInfo.ProjectFullPath))
                {
                   result.Folders.Add(subFolder.Path);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when this folder or any folder beneath it has files, and attaches only such
        /// subfolders to folder.Folders, so empty branches are dropped from the folder model.
        /// </summary>
        private bool FillSubFolders(FolderModel folder, DisplayItemsContainer container, FilesProvider provider, string projectFullPath)
        {
            var hasFiles = FillSubFiles(folder.Path, container, provider, projectFullPath);
            var subFolders = vcsFolderService.GetFolders(folder.Path, true);
            foreach (var subFolder in subFolders.Where(sf => FillSubFolders(sf, container, provider, projectFullPath)))
            {
                folder.Folders.Add(subFolder);
                hasFiles = true;
            }

            return hasFiles;
        }

        private bool FillSubFiles(string folder, DisplayItemsContainer container, FilesProvider provider, string projectFullPath)
        {
            // Subfolder files are listed against the project info's own path, like the top folder.
            var files = provider(folder, HideProjectFilesNotInProject, projectFullPath);
            container.Files.AddRange(files);
            return files.Any();
        }

        /// <summary>
        /// A default instance has null lists; only the constructor allocates them. Copies of the
        /// struct share the same two lists.
        /// </summary>
        private struct DisplayItemsContainer
        {
            public DisplayItemsContainer(bool init)
            {
                // Assigning a default value first initializes every field of the struct before the
                // properties are set.
                this = new DisplayItemsContainer();
                Files = new List<FileModel>();
                Folders = new List<string>();
            }

            public List<FileModel> Files { get; set; }

            public List<string> Folders { get; set; }
        }
        public void Dispose()
        {
            // Ends any running comparison before releasing the notification handler.
            TerminatePendingComparison();
            notificationHandler?.Dispose();
        }

        /// <summary>
        /// These setters re-initialize the existing warning instances rather than replacing them,
        /// so the Warnings list built in the constructor keeps counting the current objects.
        /// </summary>
        public void SetExternalFiles(IExternalFiles externalFiles)
        {
            ExternalFilesWarning.Initialize(externalFiles);
        }

        public void SetDuplicatedProjectFiles(IEnumerable<string> duplicatedProjectFiles)
        {
            DuplicatedProjectFilesWarning.Initialize(duplicatedProjectFiles);
        }

        public void SetExternalRepoStructureWarningVisibility(bool isVisible)
        {
            ExternalRepoStructureWarning.Initialize(isVisible);
        }
    }
}
