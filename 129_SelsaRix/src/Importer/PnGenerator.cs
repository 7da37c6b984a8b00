/*
 * Assigns catalog part numbers from the SelsaRix web service to CAD entities, writes each one into
 * the configured property storage and then hands it to the injected importer. GeneratePartNumber
 * is the entry point: a picker dialog selects the catalog and the mode. It then either handles the
 * root entity alone, with overwrite prompts, or processes an assembly's entities in a batch on the
 * progress dialog's background worker. The batch reports through ChangeState, which updates the
 * shared State, throws once cancellation is requested, and sends dialog updates through the
 * SynchronizationContext captured when the progress window is shown. When categories are enabled,
 * each entity's category property can redirect it to a different catalog through the configured
 * property-to-catalog table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Dashboard;
using SelsaRix.Importer.GeneratePartNumber;
using SelsaRix.Importer.Helpers;
using SelsaRix.Importer.Model;
using SelsaRix.InternalLogger;
using SelsaRix.GarmeTia;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.GarmeTia.Models.SelsaRixPartNumber;
using SelsaRix.Serializer.Model;
using SelsaRix.UI;
using SelsaRix.UI.Forms;
using SelsaRix.UI.Properties;

namespace SelsaRix.Importer
{
    public class PnGenerator
    {
        /// <summary>
        /// Process window handle cached by ParentWindow; zero means it has not been fetched yet.
        /// </summary>
        private nint _parentWindow;
        /// <summary>
        /// Created anew by each batch run; UpdateProgressDialog writes to it, so progress updates
        /// assume a batch has created it.
        /// </summary>
        private ProgressDialog _progressWindow;
        /// <summary>
        /// One source per instance, created in the constructor; the progress dialog's Canceled
        /// handler trips it and CancellationToken exposes its token to ChangeState.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private readonly ConfigurationModel _configuration;
        private readonly SelsaRixWebService _api;
        private readonly IPropertyWriter _propertyWriter;
        private readonly Func<string, ICADEntity, string, bool> _importer;
        private readonly UIDashboard uiDashboard;
        private readonly ReportGenerator _report;
        /// <summary>
        /// Text of the final success dialog of a batch; the loop replaces it with a warning when
        /// items are skipped as duplicates or as already existing.
        /// </summary>
        private string _generatePartNumberMsg = "Part Numbers successfully generated";

        public State<StateType> State { get; protected set; }

        public CancellationToken CancellationToken { get; protected set; }

        /// <summary>
        /// Captured in the progress window's Shown handler and used by StateChanged for every
        /// dialog update, so it stays null until a batch has shown its window.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; protected set; }

        private WindowWrapper ParentWindow
        {
            get
            {
                // Fetched on first use and kept, then converted to WindowWrapper for use as the
                // dialog owner.
                if (IntPtr.Zero == _parentWindow)
                {
                    _parentWindow = GarmeTia.Utils.GetCurrentProcessWindowHandle();
                }

                return (WindowWrapper)_parentWindow;
            }
        }

        /// <summary>
        /// Property name used by every write path, by DocumentExist and by the overwrite checks.
        /// </summary>
        private const string PART_NUMBER = "Part Number";

        public PnGenerator(
            ConfigurationModel configuration,
            IPropertyWriter writer,
            Func<string, ICADEntity, string, bool> importer)
        {
            // The importer takes (part number, entity, catalog id) and reports success; the write
            // paths call it only after the property write succeeded.
            _configuration = configuration;
            _api = new SelsaRixWebService(_configuration);

            _propertyWriter = writer;
            _importer = importer;

            State = new State<StateType>();
            _cancellationTokenSource = new CancellationTokenSource();
            CancellationToken = _cancellationTokenSource.Token;

            uiDashboard = new UIDashboard(0, ConfigurationHelper.GetSourceProductName(configuration), _configuration);
            // Batch steps are logged through this report, and its links are attached to the final
            // success or error dialog.
            _report = new ReportGenerator(ConfigurationHelper.GetLogFolder(_configuration));
        }

        /// <summary>
        /// includeRoot only affects which entities the batch collects; the single-entity path
        /// always works on the root.
        /// </summary>
        public void GeneratePartNumber(ICADEntity root, List<string> storages, bool includeRoot = true)
        {
            // Catalog pre-selected in the picker, derived from the root's category property; null
            // when categories are off or nothing matches.
            string defaultCatalogId = GetDefaultCatalog(root);

            GeneratePartNumberForm picker = new GeneratePartNumberForm(
                _configuration, 
                _api,  
                defaultCatalogId, 
                storages,
                root.Type == CADEntityType.Assembly);

            // Checked before the form is shown, so a picker that already holds Abort is never
            // displayed.
            if (picker.DialogResult == DialogResult.Abort)
            {
                return;
            }

            if (picker.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // The picker's selections are read after it closes and drive everything below.
            string catalogId = picker.SelectedCatalogId;
            string catalogName = picker.SelectedCatalogName;
            bool pnsForAssyStructure = picker.GetPNForAssyStructure;
            bool recurseIntoAssyStructure = picker.RecurseIntoAssyStructure;
            bool createNewItens = picker.CreateNewItems;

            string msg;

            // Batch mode over the assembly structure; the else branch writes a part number to the
            // root only.
            if (pnsForAssyStructure)
            {
                msg = GetPNsGenerationConfirmationMsg(catalogName, _configuration.PartNumberStorage, recurseIntoAssyStructure);

                bool yesToContinue = UIHelper.ShowYesNoDialog(null, msg);

                if (!yesToContinue)
                {
                    return;
                }

                // Recursion takes the whole flattened hierarchy; otherwise only the root and its
                // direct children are used.
                List<ICADEntity> entities = recurseIntoAssyStructure ?
                    Helpers.Utils.GetFlatHierarchy(root, includeRoot) :
                    GetFirstLevelItems(root, includeRoot);

                // Read-only files are dropped before the loop; files that do not exist count as
                // writable.
                List<ICADEntity> entitiesWithWriteAccess = entities.Where(f => !IsReadOnly(f)).ToList();

                if (entitiesWithWriteAccess.Count < entities.Count)
                {
                    bool yes = UIHelper.ShowYesNoDialog(null, "Some part numbers will not be assigned because you do not have write access to all the selected files.\nDo you wish to continue:?");
                    if (!yes)
                    {
                        return;
                    }
                }

                // Create the progress window
                _progressWindow = new ProgressDialog();
                // The bar uses a 0–100 scale that matches the progress values ChangeState
                // receives.
                _progressWindow.SetMaxProgressQuantity(worknUnits: 100);
                _progressWindow.SetCaptionText("Initialization");
                _progressWindow.SetCurrentProgressValue(0);

                _progressWindow.ShowCancelButton();

                _progressWindow.BackgroundWorker.DoWork += (s, e) =>
                {
                    try
                    {
                        // Runs on the worker thread; the storage is passed as the configured
                        // string, not converted to the enum.
                        if (GeneratePartNumbers(entitiesWithWriteAccess, catalogId, catalogName, _configuration.PartNumberStorage, createNewItens))
                        {
                            ChangeState(_generatePartNumberMsg, 100, StateType.Success);
                        }
                        else
                        {
                            ChangeState($"Fail to generate part numbers", 100, StateType.Failed);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation arrives as the exception thrown by ChangeState and is only
                        // logged, so no success or failure dialog follows.
                        Log.Debug("Part Numbers generation has been canceled");
                    }
                };

                _progressWindow.BackgroundWorker.RunWorkerCompleted += (s, e) =>
                {
                    // Closing the dialog ends the ShowDialog call below, which lets
                    // GeneratePartNumber return.
                    _progressWindow.Close();
                };

                _progressWindow.Shown += (s, e) =>
                {
                    // The context is captured before the worker starts, so StateChanged has one to
                    // post to from the worker's first state change.
                    SynchronizationContext = SynchronizationContext.Current;
                    _progressWindow.BackgroundWorker.RunWorkerAsync();
                };

                _progressWindow.Canceled += (s, e) =>
                {
                    // Cancel is requested first; the Canceled type skips the cancellation check in
                    // ChangeState, so this call on the UI thread does not throw.
                    _cancellationTokenSource.Cancel();
                    ChangeState("Canceling", State.Progress, StateType.Canceled);
                };

                // Modal; blocks until RunWorkerCompleted closes the dialog.
                _progressWindow.ShowDialog(ParentWindow);
            }
            else
            {
                // The single-entity path refuses read-only files outright instead of asking.
                if (IsReadOnly(root))
                {
                    string productSource = ConfigurationHelper.GetCadSystemDisplayName(_configuration);
                    var msgErro = $"You do not have write access to the selected {productSource} file. SelsaRix cannot save a property unless you have write access. Operation canceled.";
                    UIHelper.ShowErrorMessage(msgErro);
                    return;
                }

                // The configured storage name is turned into the enum so
                // OverwritePartNumberIfExist can branch on it.
                bool success = GeneratePartNumber(
                        root,
                        catalogId,
                        StringToStorage(_configuration.PartNumberStorage),
                        out string partNumber);

                if (success)
                {
                    // The success message is shown only when both the write and the import
                    // succeeded.
                    DisplaySuccsesMessage(catalogName, catalogId, _configuration.PartNumberStorage, partNumber);
                }
            }
        }

        private bool IsReadOnly(ICADEntity entity)
        {
            string path = entity.FilePath;

            // A missing file is reported as writable, so entities without a file on disk are not
            // filtered out.
            if (!File.Exists(path))
            {
                return false;
            }

            FileInfo info = new System.IO.FileInfo(path);
            return info.Attributes.HasFlag(FileAttributes.ReadOnly);
        }

        private string GetDefaultCatalog(ICADEntity entity)
        {
            string defaultCatalog = null;
            // The category value must exist and be non-empty; the lookup is done on the entity
            // itself with an empty configuration name.
            if (_configuration.UseCategories && _propertyWriter.PropertyExist(entity, _configuration.CategoryProperty, string.Empty, out string propertyValue) && !string.IsNullOrEmpty(propertyValue))
            {
                List<List<string>> mapping = _configuration.PropertyCatalogMapping;
                // Matches a mapping row whose first element equals the value case-sensitively and
                // takes that row's last element.
                defaultCatalog = mapping?.FirstOrDefault(p => p[0].Equals(propertyValue))?.Last();
            }

            return defaultCatalog;
        }

        private List<ICADEntity> GetFirstLevelItems(ICADEntity root, bool includeRoot)
        {
            List<ICADEntity> result = new List<ICADEntity>();
            if (includeRoot)
            {
                result.Add(root);
            }

            // Only direct children are added; their own children are not visited.
            foreach (var item in root.Items)
            {
                result.Add(item.Entity);
            }

            return result;
        }

        private string GetNextPartNumber(ICADEntity entity, string catalogId)
        {
            // One service request per call; the caller decides what to do with a null result.
            PartNumberDocument response = _api.GetNextPartNumber(catalogId);

            if (response == null)
            {
                Log.Error($"PnGenerator.GetNextPartNumber(). Failed to get next part number from {catalogId} for part {entity.Name}");
                // A null return is passed on to the caller. GeneratePartNumbers then counts the
                // item as failed and skips it.
                return null;
            }

            return response.PartNumber;
        }

        private bool SendItemToSelsarix(ICADEntity entity, string catalogId, string partNumber, string storage)
        {
            bool success = _propertyWriter.WriteProperty(entity, PART_NUMBER, partNumber, storage);
            // Returns false when the property write reports false and the importer is then not
            // called; the importer result only decides the outcome after a successful write.
            return success && (_importer.Invoke(partNumber, entity, catalogId));
        }

        private bool DocumentExist(ICADEntity entity)
        {
            // The lookup key defaults to the entity name without its extension.
            string filename = Path.GetFileNameWithoutExtension(entity.Name);

            var prop = entity.Properties.FirstOrDefault(p => p.Name.Equals(PART_NUMBER));
            if (prop != null)
            {
                // A non-empty string Part Number property takes precedence over the file name as
                // the key.
                if (prop.Value is string val && !string.IsNullOrEmpty(val))
                {
                    filename = val;
                }
            }
            // Any document returned for the key counts as existing, whatever its catalog.
            uiDashboard.GetCatalogsByPartNumber(filename, out List<SelsaRixDocument> documents);

            SelsaRixDocument document = documents.FirstOrDefault();
            return document != null;
        }

        /// <summary>
        /// Returns (catalog id, catalog name) for the entity's category value, or null whenever a
        /// piece is missing, in which case the caller keeps the picker's catalog.
        /// </summary>
        private Tuple<string, string> GetCatalogIdNamePair(ICADEntity entity)
        {
            if (string.IsNullOrEmpty(_configuration.CategoryProperty))
            {
                return null;
            }

            var prop = entity.Properties.FirstOrDefault(p => p.Name.Equals(_configuration.CategoryProperty));

            if (prop == null)
            {
                return null;
            }

            if (!(prop.Value is string propertyValue))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(propertyValue))
            {
                return null;
            }

            if (_configuration.PropertyCatalogMapping == null)
            {
                return null;
            }

            // Unlike GetDefaultCatalog, this match ignores case, so "valve" finds a row whose
            // first element is "Valve".
            List<string> catalogAssociation = _configuration.PropertyCatalogMapping.FirstOrDefault(
                p => p[0].Equals(propertyValue, StringComparison.InvariantCultureIgnoreCase));

            if (catalogAssociation != null)
            {
                // Rows are read by position: index 1 is the id and index 2 the name.
                return new Tuple<string, string>(catalogAssociation[1], catalogAssociation[2]);
            }

            return null;
        }

        /// <summary>
        /// Processes the batch in list order, skipping duplicates and, when not creating new items,
        /// entities already on SelsaRix; returns false if any lookup, write or import failed.
        /// </summary>
        private bool GeneratePartNumbers(
            List<ICADEntity> entities,
            string catalogId,
            string catalogName,
            string storage,
            bool createNewItems)
        {
            ChangeState("Starting part number generation", 0, StateType.InProgress);
            bool success = true;

            ChangeState("Resolving document structure", 10, StateType.InProgress);
            int minProgress = 10;
            int maxProgress = 90;
            // Example: 4 entities give a step of 80 / 4 = 20, so items report 30, 50, 70 and 90;
            // with 3 entities the step is 26 and reports are 36, 62 and 88, before the final 100.
            int partProgress = (maxProgress - 10) / entities.Count;

            int itemCounter = 1;
            int itemsResolved = entities.Count;
            // Part numbers already sent during this call; a repeat is skipped rather than written
            // twice.
            HashSet<string> partNumbers = new HashSet<string>();
            foreach (var entity in entities)
            {
                string catalog = catalogId;
                string catName = catalogName;
                // With categories on, each entity may target its own catalog; an unmapped entity
                // keeps the picker's catalog and name.
                if (_configuration.UseCategories)
                {
                    _report.Log("Categories will be takein into consideration");

                    Tuple<string, string> pair = GetCatalogIdNamePair(entity);
                    catalog = pair?.Item1 ?? catalogId;
                    catName = pair?.Item2 ?? catalogName;
                }

                minProgress += partProgress;
                // Throws once cancellation has been requested, so a cancel takes effect between
                // items.
                ChangeState($"Processing item {itemCounter} of {itemsResolved}", minProgress, StateType.InProgress);
                itemCounter++;

                // Requested before the duplicate and existence checks, so skipped items still cost
                // a service request.
                string pn = GetNextPartNumber(entity, catalog);
                if (pn == null)
                {
                    // A failed lookup marks the batch failed, but the remaining items are still
                    // processed.
                    success = false;
                    continue;
                }

                // Duplicate detection covers part numbers sent on both the create-new-items and
                // the existing-document paths.
                if (partNumbers.Contains(pn))
                {
                    _report.Log($"Skipping item {entity.Name} as part number {pn} has already been generated in the past");
                    _generatePartNumberMsg = $"Warning: Some {ConfigurationHelper.GetCadSystemDisplayName(_configuration)} items were skipped because they created duplicate SelsaRix part numbers based on Catalog Part Number Setups.";
                    continue;
                }

                if (createNewItems)
                {
                    _report.Log($"Sending {entity.Name} with part number {pn} saved in {storage} to {catName}");
                    // The &= keeps success false once any item has failed.
                    success &= SendItemToSelsarix(entity, catalog, pn, storage);
                    partNumbers.Add(pn);
                }
                else
                {
                    // Existing documents are skipped as a warning and do not count as failures.
                    if (DocumentExist(entity))
                    {
                        _report.Log($"Skipping item {entity.Name} as it already exist in catalog {catName}");
                        _generatePartNumberMsg = $"Warning: Some {ConfigurationHelper.GetCadSystemDisplayName(_configuration)} items were skipped because they had already existed on SelsaRix.";

                        continue;
                    }
                    success &= SendItemToSelsarix(entity, catalog, pn, storage);
                    _report.Log($"Sending {entity.Name} with part number {pn} saved in {storage} to {catName}");
                    partNumbers.Add(pn);
                }
            }

            // Skipped items leave the result unchanged.
            return success;
        }

        private bool GeneratePartNumber(
            ICADEntity root,
            string catalogId,
            PartNumberStorage storage,
            out string partNumber)
        {
            // The number is requested from the service before the overwrite and confirmation
            // prompts, so it is fetched even if the user declines.
            string pn = _api.GetNextPartNumber(catalogId)?.PartNumber;
            partNumber = pn;

            // Stops when the user declines to overwrite an existing or competing part number.
            bool confirm = OverwritePartNumberIfExist(root, storage);
            if (!confirm)
            {
                return false;
            }

            string msg = string.Format("SelsaRix will write the value of {0} to: {1}", pn, storage);
            if (!UIHelper.ShowYesNoDialog(null, msg))
            {
                return false;
            }

            // The enum is written back as its display name, the same string the batch path passes
            // when the configured name matched.
            bool success = _propertyWriter.WriteProperty(root, PART_NUMBER, pn, storage.GetDisplayName());
            if (success)
            {
                success = _importer.Invoke(pn, root, catalogId);
            }
            return success;
        }

        /// <summary>
        /// Checks the BOM, custom and configuration storages and asks before writing when a value
        /// already exists; the prompts treat configuration as above custom and custom as above BOM,
        /// and false means the user declined.
        /// </summary>
        private bool OverwritePartNumberIfExist(ICADEntity entity, PartNumberStorage pnStorage)
        {
            string storageName = pnStorage.GetDisplayName();
            string appName = ConfigurationHelper.GetCadSystemDisplayName(_configuration);

            bool bomPropPnExist = _propertyWriter.BoMPropertyExist(entity, out string configNameBomProp);
            bool customPropPnExist = _propertyWriter.PropertyExist(entity, PART_NUMBER, string.Empty, out string pnCustomPropVal);
            // The configuration-specific check uses the entity's current configuration name; the
            // custom check above uses an empty one.
            bool configPropPnExist = _propertyWriter.PropertyExist(entity, PART_NUMBER, entity.ConfigurationName, out string pnConfigPropVal);
            switch (pnStorage)
            {
                case PartNumberStorage.BOMPropertySetting:
                    // Example: targeting BOM with both custom and configuration values present
                    // produces one prompt that names configuration properties.
                    if (customPropPnExist || configPropPnExist)
                    {
                        string cfg = configPropPnExist ? "configuration properties" : "custom properties";
                        return UIHelper.ShowYesNoDialog(ParentWindow, string.Format(Resources.msg_PartNumberHigherPrecedence, storageName, cfg));
                    }
                    else if (bomPropPnExist)
                    {
                        return UIHelper.ShowYesNoDialog(
                            ParentWindow,
                            string.Format(Resources.msg_PartNumberExists, appName, storageName, configNameBomProp));
                    }
                    break;

                case PartNumberStorage.CustomProperty:
                    // Targeting custom properties, a configuration value is reported before a BOM
                    // value, and only one prompt is shown.
                    if (configPropPnExist)
                    {
                        return UIHelper.ShowYesNoDialog(ParentWindow, string.Format(Resources.msg_PartNumberHigherPrecedence, storageName, "configuration properties"));
                    }
                    else if (bomPropPnExist)
                    {
                        return UIHelper.ShowYesNoDialog(ParentWindow, string.Format(Resources.msg_PartNumberLowerPrecedence, storageName, "bill of material options"));
                    }
                    else if (customPropPnExist)
                    {
                        return UIHelper.ShowYesNoDialog(
                            ParentWindow,
                            string.Format(Resources.msg_PartNumberExists, appName, storageName, pnCustomPropVal));
                    }
                    break;

                case PartNumberStorage.ConfigurationProperty:
                    // A competing value wins over an existing value in the target storage itself.
                    if (customPropPnExist || bomPropPnExist)
                    {
                        string cfg = customPropPnExist ? "custom properties" : "bill of material options";
                        return UIHelper.ShowYesNoDialog(ParentWindow, string.Format(Resources.msg_PartNumberLowerPrecedence, storageName, cfg));
                    }
                    else if (configPropPnExist)
                    {
                        return UIHelper.ShowYesNoDialog(
                            ParentWindow,
                            string.Format(Resources.msg_PartNumberExists, appName, storageName, pnConfigPropVal));
                    }
                    break;
                default:
                    break;
            }

            // No existing value, or a storage outside the three cases, needs no confirmation.
            return true;
        }

        private string GetPNsGenerationConfirmationMsg(string catalogName, string storage, bool recurseAllAssemblies)
        {
            string baseMsg = "SelsaRix will assign Part Numbers from {0} catalog to {1} for the selected Assembly {2}. Category values will {3}be respected.";
            string rec = recurseAllAssemblies
                ? "and all parts and assemblies"
                : "and all its first-level parts and assemblies";

            // Example: with UseCategories false the last sentence reads "Category values will not
            // be respected."
            return string.Format(baseMsg, catalogName, storage, rec, _configuration.UseCategories ? "" : "not ");
        }

        private void DisplaySuccsesMessage(
            string catalogName,
            string catalogId,
            string partNumberStorage,
            string partNumber = "")
        {
            string product = ConfigurationHelper.GetCadSystemDisplayName(_configuration);

            string selsaRixCatalogUrl = ResolveAppUrl(_configuration.UrlApi, catalogId);
            // The success dialog carries one link, labeled with the catalog name and pointing to
            // the catalog page.
            List<Tuple<string, string>> link = GetLinks(catalogName, selsaRixCatalogUrl);

            UIHelper.ShowMessage(
                $"Part number {partNumber} successfully added to catalog and value assigned in {product} as {partNumberStorage}",
                "[SelsaRix]",
                icon: EMessageBoxIcon.Information,
                actionLinks: link);
        }

        private string ResolveAppUrl(string apiUrl, string catalogId)
        {
            // Example: catalog id 42 gives "<app url>/spreadsheet/inventory/42", with the app URL
            // derived from the configured API URL.
            string appUrl = GarmeTia.Utils.GetAppUrlByApiUrl(_configuration.UrlApi);
            return $"{appUrl}/spreadsheet/inventory/{catalogId}";
        }

        private List<Tuple<string, string>> GetLinks(string catalogName, string url)
        {
            Tuple<string, string> tuple = new Tuple<string, string>(catalogName, url);
            return new List<Tuple<string, string>> { tuple };
        }

        protected void ChangeState(string message, int progress, StateType type)
        {
            // Every non-cancel state first checks the token, so progress reports from the worker
            // are where cancellation interrupts the batch.
            if (StateType.Canceled != type)
            {
                ThrowIfCancellationRequested();
            }

            if (StateType.Failed == type)
            {
                Log.Warn("ValvoNor. ChangeState(). type:'{0}'. progress:'{1}'. message:'{2}'", type, progress, message);
            }
            else
            {
                Log.Debug("ValvoNor. ChangeState(). type:'{0}'. progress:'{1}'. message:'{2}'", type, progress, message);
            }

            // State is overwritten in place, and StateChanged receives that same object.
            State.Message = message;
            State.Progress = progress;
            State.Type = type;
            StateChanged(State);
        }

        private void StateChanged(State<StateType> state)
        {
            // Failed shows only the error dialog and leaves the bar as it was; Canceled and any
            // other unlisted type fall to default and update the caption and bar.
            switch (state.Type)
            {
                case StateType.Failed:
                    SynchronizationContext.ExecuteAsync(ShowErrorDialog, state.Message);
                    break;

                case StateType.Pending:
                case StateType.InProgress:
                default:
                    SynchronizationContext.ExecuteAsync(UpdateProgressDialog, state.Message, state.Progress);
                    break;

                case StateType.Success:
                    SynchronizationContext.ExecuteAsync(UpdateProgressDialog, state.Message, state.Progress);
                    // The bar is set to the final value before the success dialog is queued.
                    SynchronizationContext.ExecuteAsync(ShowSuccessDialog, state.Message);
                    break;
            }
        }

        private void ShowErrorDialog(string message)
        {
            // Both result dialogs attach the report's links.
            List<Tuple<string, string>> link = _report.GetLinks();
            UIHelper.ShowMessage(message, icon: EMessageBoxIcon.Error, actionLinks: link);
        }

        private void ShowSuccessDialog(string message)
        {
            List<Tuple<string, string>> link = _report.GetLinks();
            UIHelper.ShowMessage(message, icon: EMessageBoxIcon.Information, actionLinks: link);
        }

        private void UpdateProgressDialog(string captionLabel, int value)
        {
            // Touches _progressWindow, so it is only valid during a batch run.
            _progressWindow.SetCaptionText(captionLabel);
            _progressWindow.SetCurrentProgressValue(value);
        }

        private void ThrowIfCancellationRequested()
        {
            CancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Matches the name exactly against each storage's display name; an unmatched name yields
        /// default(PartNumberStorage).
        /// </summary>
        private PartNumberStorage StringToStorage(string storageName)
        {
            PartNumberStorage result = default;
            if (storageName.Equals(PartNumberStorage.BOMPropertySetting.GetDisplayName()))
            {
                result = PartNumberStorage.BOMPropertySetting;
            }
            else if (storageName.Equals(PartNumberStorage.CustomProperty.GetDisplayName()))
            {
                result = PartNumberStorage.CustomProperty;
            }
            else if (storageName.Equals(PartNumberStorage.ConfigurationProperty.GetDisplayName()))
            {
                result = PartNumberStorage.ConfigurationProperty;
            }

            return result;
        }
    }
}
