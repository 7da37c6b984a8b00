/*
 * Backs a dialog that confirms a migration of selected files to a target folder: it shows the
 * files as a checkable folder tree, can show a target path, and validates both before Migrate is
 * enabled. The caller passes path/checked pairs to InitMigrationItems, which builds the tree and
 * brings folder states in line with their files. Check commands then push a state down to
 * descendants and up to ancestors and re-run validation, and GetMigrationItems returns the edited
 * pairs. VcsMigrationHelper rejects a target folder that is missing, or that has a .git or .svn
 * folder in it or in any ancestor. Migrate, Cancel and Close all go through OnClose, which records
 * the result in the dialog service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.FileDialogs;
using Melnotro.ProjectDialogs.UI.Properties;



namespace Melnotro.ProjectDialogs.UI.ViewModels.VcsMigrationConfirmDialog
{

    using Melnotro.ProjectDialogs.Interfaces;

    public class VcsMigrationConfirmDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// The two labels put into the information text; which one is used depends on the
        /// connection type.
        /// </summary>
        private const string ServerTypeUINameWorkspace = "Melnotro 365";
        private const string ServerTypeUINameOnPrem = "Server";
        private readonly IMainDialogService dialogService;
        /// <summary>
        /// Set by OnClose so that a later CloseCommand does not run OnClose a second time.
        /// </summary>
        private bool isCommandBeforeCloseHandled;
        private ICommand browseCommand;
        private ICommand migrateCommand;
        private ICommand cancelCommand;
        private ICommand closeCommand;
        private ICommand checkFileCommand;
        private ICommand checkFolderCommand;

        private string path;
        private MigrateValidationError validationError;

        /// <summary>
        /// Flat list of every file view model in the tree; validation and GetMigrationItems read
        /// this list instead of walking Folders.
        /// </summary>
        private readonly List<FileViewModel> files = new List<FileViewModel>();

        public List<FolderViewModel> Folders { get; set; } = new List<FolderViewModel>();


        public VcsMigrationConfirmDialogViewModel(IMainDialogService dialogService)
        {
            this.dialogService = dialogService;
        }

        /// <summary>
        /// Each command is created on first access and reused after that, so bindings always see
        /// the same instance.
        /// </summary>
        public ICommand BrowseCommand
        {
            get
            {
                return (this.browseCommand ??
                    (this.browseCommand = new SimpleCommand(this.Browse, this.CanBrowse)));
            }
        }

        public ICommand MigrateCommand
        {
            get
            {
                return (this.migrateCommand ??
                    (this.migrateCommand = new SimpleCommand(this.Migrate, this.CanMigrate)));
            }
        }

        public ICommand CancelCommand
        {
            get { return this.cancelCommand ?? (this.cancelCommand = new SimpleCommand(this.Cancel)); }
        }

        public ICommand CloseCommand
        {
            get { return this.closeCommand ?? (this.closeCommand = new SimpleCommand(this.Close)); }
        }

        public ICommand CheckFileCommand
        {
            get { return this.checkFileCommand ?? (this.checkFileCommand = new RelayCommand<FileViewModel>(this.CheckFile)); }
        }

        public ICommand CheckFolderCommand
        {
            get { return this.checkFolderCommand ?? (this.checkFolderCommand = new RelayCommand<FolderViewModel>(this.CheckFolder)); }
        }

        public bool ShowFilesSection { get; private set; }

        public bool ShowPathSection { get; set; }

        public string Path
        {
            get => this.path;
            // Validation runs again on every change, but only when a section needs a path. Browse
            // also writes through this setter.
            set
            {
                this.Set(ref this.path, value, nameof(this.Path));
                if (this.NeedValidatePath)
                {
                    this.ValidationError = VcsMigrationHelper.GetValidateTargetPathError(this.Path);
                }
            }
        }

        public string AdditionalText { get; set; }

        public bool ShowSectionDelimitier => this.ShowPathSection || !string.IsNullOrEmpty(this.AdditionalText);

        /// <summary>
        /// A path is needed whenever files are listed or the path section is visible.
        /// </summary>
        public bool NeedValidatePath => this.ShowFilesSection || this.ShowPathSection;

        public MigrateValidationError ValidationError
        {
            get => this.validationError;
            set => this.Set(ref this.validationError, value, nameof(this.ValidationError));
        }

        public string DialogInformationText
        {
            get
            {
                // The label follows the workspace-connection check, and the product name comes
                // from the client; together they fill the resource template's two placeholders.
                var serverTypeUiName = DXP.Edms.IsConnectedToWorkspace() ? ServerTypeUINameWorkspace : ServerTypeUINameOnPrem;
                var productName = DXP.GlobalVars.Client.GetProductName();

                return string.Format(Resources.VcsMigrationConfirmInformationTemplate, serverTypeUiName, productName);
            }
        }

        private void Browse()
        {
            // Starts from an empty folder when Path is empty or no longer exists on disk.
            var initialPath = !string.IsNullOrEmpty(this.Path) && Directory.Exists(this.Path)
                ? this.Path
                : string.Empty;

            // Path changes only if the user confirms the folder chooser.
            if (FolderChooserDialog.Show("Select folder", initialPath, out var path))
            {
                this.Path = path;
            }
        }

        private bool CanBrowse()
        {
            // Browsing is blocked while the project selection is invalid.
            return this.NeedValidatePath && this.ValidationError != MigrateValidationError.MoreThenOneProjectSelected;
        }

        private void Migrate()
        {
            var message = Resources.VcsMigrationConfirmMessage;
            var caption = Resources.VcsMigrationConfirmCaption;

            // Only a Yes answer closes the dialog with a true result; No leaves it open.
            var result = Melnotro.Controls.Wpf.MessageBox.ConfirmNoYes(message, caption);
            if (result)
            {
                this.OnClose(true, true);
            }
        }

        private bool CanMigrate()
        {
            // When no path is needed, only the error has to be None; otherwise a non-empty Path is
            // also required. E.g. files listed, one project checked and Path empty: the first
            // clause fails, so Migrate stays disabled.
            return (!this.NeedValidatePath || !string.IsNullOrEmpty(this.Path)) &&
                    this.ValidationError == MigrateValidationError.None;
        }

        private void Cancel()
        {
            this.OnClose(true);
        }

        /// <summary>
        /// Skips the close handling when Migrate or Cancel has already run it.
        /// </summary>
        private void Close()
        {
            if (this.isCommandBeforeCloseHandled)
            {
                return;
            }

            this.OnClose(false);
        }

        /// <summary>
        /// Result is only ever set to true here, never reset. The handled flag is set even when the
        /// dialog is not closed, as on the Close path.
        /// </summary>
        private void OnClose(bool needCloseDialog, bool dialogResult = false)
        {
            if (dialogResult)
            {
                this.dialogService.Result = true;
            }

            this.isCommandBeforeCloseHandled = true;

            if (needCloseDialog)
            {
                this.dialogService.Close();
            }
        }

        private void CheckFile(FileViewModel file)
        {
            this.CheckUp(file);
            this.ValidateFiles();
        }

        /// <summary>
        /// The same error value covers both zero and several checked projects. With exactly one
        /// checked, the target path decides the error when a path is needed.
        /// </summary>
        private void ValidateFiles()
        {
            var projectFilesCount = this.files.Count(file => file.IsProject && file.IsChecked == true);
            if (projectFilesCount != 1)
            {
                this.ValidationError = MigrateValidationError.MoreThenOneProjectSelected;
                return;
            }

            if (this.NeedValidatePath)
            {
                this.ValidationError = VcsMigrationHelper.GetValidateTargetPathError(this.Path);
            }
        }

        /// <summary>
        /// Marks the parent as mixed (null) first, then sets it to true or false only when all of
        /// its Items agree, and recurses up to the root. E.g. children checked true and false leave
        /// the parent null; if both are true, it becomes true.
        /// </summary>
        private void CheckUp(MigrationItemViewModel item)
        {
            if (item.ParentFolder != null)
            {
                item.ParentFolder.IsChecked = null;

                if (item.ParentFolder is FolderViewModel viewModel)
                {
                    if (viewModel.Items.All(i => i.IsChecked == true))
                    {
                        item.ParentFolder.IsChecked = true;
                    }

                    if (viewModel.Items.All(i => i.IsChecked == false))
                    {
                        item.ParentFolder.IsChecked = false;
                    }
                }

                this.CheckUp(item.ParentFolder);
            }
        }

        /// <summary>
        /// Copies the folder's state to all descendants before recomputing ancestors, so the upward
        /// pass reads the updated children.
        /// </summary>
        private void CheckFolder(FolderViewModel folder)
        {
            this.SetCheckedDown(folder);

            this.CheckUp(folder);
            this.ValidateFiles();
        }

        /// <summary>
        /// A null folder ends the recursion, which also covers a subfolder whose as-cast fails.
        /// </summary>
        private void SetCheckedDown(FolderViewModel folder)
        {
            if (folder != null)
            {
                foreach (var file in folder.Files)
                {
                    file.IsChecked = folder.IsChecked;
                }

                foreach (var subFolder in folder.Folders)
                {
                    subFolder.IsChecked = folder.IsChecked;
                    this.SetCheckedDown(subFolder as FolderViewModel);
                }
            }
        }

        /// <summary>
        /// ShowFilesSection has no notifying setter, so both notifications are raised by hand,
        /// NeedValidatePath included because it depends on it.
        /// </summary>
        public void InitMigrationItems(Dictionary<string, bool> items)
        {
            this.ShowFilesSection = items.Count > 0;
            this.OnPropertyChanged(nameof(this.ShowFilesSection));
            this.OnPropertyChanged(nameof(this.NeedValidatePath));

            this.Folders = this.GetFoldersFormStrings(items);

            foreach (var viewModel in this.Folders)
            {
                viewModel.IsExpanded = true;
            }

            // Running CheckUp from every file brings each ancestor folder's state in line with its
            // files' initial flags.
            foreach (var file in this.files)
            {
                this.CheckUp(file);
            }
        }

        /// <summary>
        /// Keys compare case-insensitively, so paths that differ only in case give a single entry
        /// holding the first file's state. A null IsChecked counts as false.
        /// </summary>
        public Dictionary<string, bool> GetMigrationItems()
        {
            var items = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (var fileViewModel in this.files)
            {
                if (!items.ContainsKey(fileViewModel.Path))
                {
                    items.Add(fileViewModel.Path, fileViewModel.IsChecked == true);
                }
            }

            return items;
        }

        /// <summary>
        /// Each file lands in the folder for its directory, and that folder is created on demand by
        /// EnsureFolder. Sorting fixes the order in which files and folders are added.
        /// </summary>
        private List<FolderViewModel> GetFoldersFormStrings(Dictionary<string, bool> items)
        {
            var rootFolders = new List<FolderViewModel>();
            var filesPaths = items.Keys.ToList();
            filesPaths.Sort(StringComparer.OrdinalIgnoreCase);

            var folderByPath = new Dictionary<string, FolderViewModel>();

            foreach (var file in filesPaths)
            {
                var directoryName = System.IO.Path.GetDirectoryName(file);

                var folder = this.EnsureFolder(rootFolders, folderByPath, directoryName);

                var viewModel = new FileViewModel(file, items[file]);
                folder.Files.Add(viewModel);

                viewModel.ParentFolder = folder;
                this.files.Add(viewModel);
            }

            return rootFolders;
        }

        /// <summary>
        /// Returns the folder for a path, creating it and linking it into the tree when it is new.
        /// A new folder goes under its direct parent if that parent is known. Otherwise the walk
        /// looks for the nearest known ancestor, and with none found the folder becomes a root.
        /// E.g. with C:\a known, adding C:\a\b\c creates C:\a\b, puts c under it and puts b under
        /// C:\a.
        /// </summary>
        private FolderViewModel EnsureFolder(
            List<FolderViewModel> rootFolders,
            Dictionary<string, FolderViewModel> folderByPath,
            string folderPath)
        {
            if (!folderByPath.TryGetValue(folderPath, out var fileFolder))
            {
                fileFolder = new FolderViewModel(folderPath);
                folderByPath.Add(folderPath, fileFolder);

                var parentFolder = Directory.GetParent(folderPath);
                // A null parent means folderPath is a root such as C:\.
                if (parentFolder == null)
                {
                    rootFolders.Add(fileFolder);
                }
                else if (folderByPath.ContainsKey(parentFolder.FullName))
                {
                    folderByPath[parentFolder.FullName].Folders.Add(fileFolder);
                    fileFolder.ParentFolder = folderByPath[parentFolder.FullName];
                }
                else
                {
                    while (parentFolder != null && !folderByPath.ContainsKey(parentFolder.FullName))
                    {
                        parentFolder = Directory.GetParent(parentFolder.FullName);
                    }

                    if (parentFolder == null)
                    {
                        rootFolders.Add(fileFolder);
                    }
                    else
                    {
                        // Known ancestor found: create the missing intermediate folders
                        // from the file's folder up to it, then attach to it.
                        var childFolder = fileFolder;
                        var intermediateDir = Directory.GetParent(folderPath);

                        while (!folderByPath.ContainsKey(intermediateDir.FullName))
                        {
                            var intermediate = new FolderViewModel(intermediateDir.FullName);
                            intermediate.Folders.Add(childFolder);
                            childFolder.ParentFolder = intermediate;
                            folderByPath.Add(intermediate.Path, intermediate);
                            childFolder = intermediate;
                            intermediateDir = Directory.GetParent(intermediateDir.FullName);
                        }

                        folderByPath[intermediateDir.FullName].Folders.Add(childFolder);
                        childFolder.ParentFolder = folderByPath[intermediateDir.FullName];
                    }
                }
            }

            return fileFolder;
        }
    }

    public static class VcsMigrationHelper
    {
        /// <summary>
        /// Extensions recognised by IsProjectFile, compared case-insensitively.
        /// </summary>
        private static readonly HashSet<string> projectExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".PrjPCB", ".PrjSys", ".PrjFpg", ".PrjCor", ".PrjEmb", ".LibPkg", ".PrjScr", ".PrjHns", ".PrjMbd"
        };

        private const string VCSMetadataFolderGit = ".git";
        private const string VCSMetadataFolderSVN = ".svn";

        /// <summary>
        /// Walks from the folder up to its root and checks each level for a direct .git or .svn
        /// subfolder; a match at any level returns the repository error. E.g. for C:\work\proj with
        /// C:\work\.git present, the second pass finds it.
        /// </summary>
        public static MigrateValidationError GetValidateTargetPathError(string path)
        {
            if (string.IsNullOrEmpty(path) || !System.IO.Directory.Exists(path))
            {
                return MigrateValidationError.TargetPathEmptyOrInvalid;
            }

            var currentDirectory = new DirectoryInfo(path);

            while (currentDirectory != null)
            {
                var currentPath = currentDirectory.FullName;

                if (System.IO.Directory.GetDirectories(currentPath, VCSMetadataFolderGit, System.IO.SearchOption.TopDirectoryOnly).Any() ||
                    System.IO.Directory.GetDirectories(currentPath, VCSMetadataFolderSVN, System.IO.SearchOption.TopDirectoryOnly).Any())
                {
                    return MigrateValidationError.TargetPathInsideOrContainsAnotherRepository;
                }

                currentDirectory = Directory.GetParent(currentPath);
            }

            return MigrateValidationError.None;
        }

        public static bool IsProjectFile(string path)
        {
            // GetExtension keeps the leading dot, which matches how the set's entries are written.
            return !string.IsNullOrEmpty(path) && projectExtensions.Contains(Path.GetExtension(path));
        }
    }
}
