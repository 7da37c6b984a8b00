/*
 * Runs one bill-of-materials export: it reloads configuration and logging, builds the BOM JSON
 * through a caller-supplied serializer delegate, posts it to the web service, optionally sends
 * thumbnails and uploads files per created BOM, and shows links to the results. The constructors
 * decide which serializer delegate is set, and the thumbnail one wins if both are. Import is the
 * only entry point; it has to run Init before anything reads _configurationStore. With UI hidden,
 * failures are rethrown to the caller; with UI shown, they become message boxes and Import returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelsaRix.GarmeTia;
using SelsaRix.Serializer;
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.UI;
using System.Windows.Forms;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.InternalLogger;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using System.Globalization;

namespace SelsaRix.Importer
{
    public class Importer<T> where T : ConfigurationModel, new()
    {
        /// <summary>
        /// Replaced by Init on every Import; GenerationImportedBoMExtLinks and PushJSONToSelsaRix
        /// read it, so they only work inside Import.
        /// </summary>
        ConfigurationStore<T> _configurationStore;

        /// <summary>
        /// Add custom message to success popup
        /// </summary>
        public Func<string> CustomMsgProvider { get; set; }
        

        /// <summary>
        /// Without UI.
        /// </summary>
        /// <param name="showUI"></param>
        protected Importer(bool showUI)
        {
            // Leaves both serializer delegates null; a subclass using this constructor must set
            // one, or Import fails with "Bill of Materials can not be extracted".
            IsUIShown = showUI;
            FilesUploaderHandler = null;
        }

        public Importer(DocumentSerializer serealizerHandler) : this(serealizerHandler, false)
        {}

        public Importer(DocumentSerializer serealizerHandler, bool showUI) : this(showUI)
        {
            DocumentSerializerHandler = serealizerHandler;
        }

        public Importer(DocumentThubnailSerializer serealizerHandler, bool showUI) : this(showUI)
        {
            DocumentThubnailSerializerHandler = serealizerHandler;
        }

        /// <summary>
        /// Reloads configuration on every Import, so file edits between runs take effect, and
        /// points Log at the configuration folder and level before Import's first log call.
        /// </summary>
        void Init()
        {
            _configurationStore = LoadConfigurationStore();
            _configurationStore.GetConfiguration();

            Log.Init(_configurationStore.ConfigurationFolder, _configurationStore.LogLevel);
        }

        /// <summary>
        /// Subclasses override this to supply a different store.
        /// </summary>
        protected virtual ConfigurationStore<T> LoadConfigurationStore()
        {
            return new ConfigurationStore<T>();
        }

        /// <summary>
        /// Builds a one-line diagnostic string; if any step throws, the text gathered so far is
        /// returned instead of an exception.
        /// </summary>
        private string getSystemInfo()
        {
            StringBuilder retSb = new StringBuilder();
            try
            {
                // current dll version
                Assembly assembly = Assembly.GetExecutingAssembly();
                retSb.AppendFormat("Build version:'{0}'. ", assembly.GetName().Version);

                // process name & title
                Process currentProcess = Process.GetCurrentProcess();
                retSb.AppendFormat("Process name:'{0}'. Process title:'{1}'. ", currentProcess.ProcessName, currentProcess.MainWindowTitle);

                // OS info
                OperatingSystem os = System.Environment.OSVersion;
                retSb.AppendFormat("Platform (OS):'{0}'. Version:'{1}'. ", os.Platform, os.VersionString, os.Version);

                // culture info
                CultureInfo culture = CultureInfo.CurrentUICulture;
                retSb.AppendFormat("Culture name:'{0}'. Culture display name:'{1}' cultureISO:'{2}'.", culture.EnglishName, culture.DisplayName, culture.TwoLetterISOLanguageName);
            }
            catch
            {
                // do nothing
            }
            return retSb.ToString();
        }

        /// <summary>
        /// Parametrs can be changed via ui and config file
        /// </summary>
        /// <returns></returns>
        public bool Import() 
        {
            // Must come first, because the checks, web calls and logging below all depend on the
            // store and Log it sets up.
            Init();

            bool result = false;
            // Cleared so a failed run does not leave the previous run's ids readable.
            ImportedIds = null;
            string systemInfo = getSystemInfo();
            Log.Debug("ValvoNor. Import(). Start. {0}", systemInfo);

            // Only the opening of the dialog depends on IsUIShown; the later progress updates and
            // the final close run regardless.
            if(IsUIShown) 
            {
                UIHelper.ShowProgressDialog();
                UIHelper.SetMouseDefaultCursor();
            }

            string bomDocument = string.Empty;
            
            try
            {
                // Missing authentication details are raised as APIUnauthorizedException, so they
                // reach the configuration-error dialog below.
                if (!ConfigurationHelper.CheckConfiguration(_configurationStore.Configuration))
                    throw new APIUnauthorizedException(UI.Properties.Resources.msg_AuthDetailsNotFulfilled, new string[0]);

                UIHelper.UpdateProgressDialog("Preparing to export...", 30);

                UIHelper.UpdateProgressDialog("Preparing to export...", 40);
                UIHelper.UpdateProgressDialog("Export...", 50);

                IDictionary<string, byte[]> thumbnails = null;
                // The thumbnail serializer is tried first; with the plain one, thumbnails stays
                // null and PushJSONToSelsaRix sends no thumbnails.
                if (DocumentThubnailSerializerHandler != null)
                {
                    Log.Trace("ValvoNor. Import(). DocumentThubnailSerializerHandler()");
                    bomDocument = DocumentThubnailSerializerHandler(_configurationStore.Configuration, out thumbnails);
                }
                else if (DocumentSerializerHandler != null)
                {
                    Log.Trace("ValvoNor. Import(). DocumentSerializerHandler()");
                    bomDocument = DocumentSerializerHandler(_configurationStore.Configuration);
                }

                // A null or empty result, including the case where no serializer is set, is
                // handled by the general Exception handler.
                if (string.IsNullOrEmpty(bomDocument))
                    throw new ArgumentException("Bill of Materials can not be extracted");
                Log.Debug(string.Format("ValvoNor. Import(). DocumentSerializerHandler(). Serialized json: {0}", bomDocument));

                UIHelper.UpdateProgressDialog("Export...", 80);

                Log.Debug("ValvoNor. Import(). PushJSONToSelsaRix()");
                ImportedIds = PushJSONToSelsaRix(bomDocument, thumbnails);

                if (IsUIShown)
                {
                    UIHelper.UpdateProgressDialog("Send BOM...", 80);

                    // With no uploader the dialog closes here; otherwise it stays open for the
                    // upload stage.
                    if (FilesUploaderHandler == null)
                    {
                        UIHelper.UpdateProgressDialog("Send BOM...", 99);
                        UIHelper.UpdateProgressDialog("Send BOM...", 100);
                        UIHelper.CloseProgressDialog();
                    }
                }
                if (FilesUploaderHandler != null)
                {
                    if (IsUIShown)
                        UIHelper.UpdateProgressDialog("Upload files...", 90);

                    // ImportedIds holds (Name, Id), so passing (Item2, Item1) gives the delegate
                    // its (bomDocumentId, bomDocumentName) order.
                    if (ImportedIds!=null)
                        foreach (var pair in ImportedIds)
                            FilesUploaderHandler(pair.Item2, pair.Item1);

                    if (IsUIShown)
                    {
                        UIHelper.UpdateProgressDialog("Upload files...", 99);
                        UIHelper.UpdateProgressDialog("Upload files...", 100);
                        UIHelper.CloseProgressDialog();
                    }
                }

                //Show Messages
                if (ImportedIds != null && ImportedIds.Count > 0)
                {
                    Log.Debug("ValvoNor. Import(). GenerationImportedBoMExtLinks()");
                    List<Tuple<string, string>> links = GenerationImportedBoMExtLinks(ImportedIds);

                    // Any warning, error or fatal entry counted by Log turns the success message
                    // into a warning, with the log file path added to the links.
                    if (Log.WarnMessageCount + Log.ErrorMessageCount + Log.FatalMessageCount > 0)
                    {
                        links = Log.GetLogFilePath(links);

                        Log.Debug("ValvoNor. Import(). BOM was exported, but there are errors during export");
                        if (IsUIShown)
                        {
                            UIHelper.ShowMessage("BOM was exported, but there are errors during export. Click the links below to open your BOMs:", "Export of Bill of Materials", EMessageBoxIcon.Warning, links);
                        }
                    }
                    else
                    {
                        Log.Debug("ValvoNor. Import(). BOM was exported successfully");
                        if (IsUIShown)
                        {
                            // A non-empty custom message replaces the default success text and is
                            // shown with a warning icon.
                            if (CustomMsgProvider?.Invoke() is string customMsg && !string.IsNullOrEmpty(customMsg))
                            {
                                UIHelper.ShowMessage(customMsg,
                                "Export of Bill of Materials",
                                EMessageBoxIcon.Warning,
                                links);
                            }
                            else
                            {
                                UIHelper.ShowMessage("BOM was exported successfully! Click the links below to open your BOMs:", "Export of Bill of Materials", EMessageBoxIcon.Information, links);
                            }
                        }
                    }

                    result = true;
                }
            }
            catch (APIUnauthorizedException authException)
            {
                Log.Warn("SystemInfo:{0}", systemInfo);
                Log.Warn("bomDocument:'{0}'", bomDocument);
                Log.Error(authException, "BOM export failed with API Unauthorized Exception.");

                // The same pattern holds in each handler below: log the system info and the BOM
                // JSON, rethrow when UI is hidden, otherwise show a dialog and let Import return
                // false.
                if(!IsUIShown)
                    throw authException;
                
                UIHelper.ShowConfigurationError(UI.Properties.Resources.msg_AuthTitle, authException.Message, _configurationStore.Configuration);
            }
            catch (APIException apiException)
            {
                Log.Warn("SystemInfo:{0}", systemInfo);
                Log.Warn("bomDocument:'{0}'", bomDocument);
                Log.Error(apiException, "BOM export failed with API Exception.");

                if (!IsUIShown)
                    throw apiException;

                UIHelper.ShowMessage("Command was rejected by server with message:\n'" + apiException.Message + "'", EMessageBoxIcon.Error);
            }
            catch (System.Net.WebException webEx)
            {
                Log.Warn("SystemInfo:{0}", systemInfo);
                Log.Warn("bomDocument:'{0}'", bomDocument);
                Log.Error(webEx, "BOM export failed with Web Exception.");

                if (!IsUIShown)
                    throw webEx;

                // Web and general errors offer the log file path in their dialogs.
                UIHelper.ShowErrorMessage(webEx.Message, "Web Error", Log.GetLogFilePath(null));
            }
            catch (Exception ex)
            {
                Log.Warn("SystemInfo:{0}", systemInfo);
                Log.Warn("bomDocument:'{0}'", bomDocument);
                Log.Error(ex, "BOM export failed with application Exception");

                if (!IsUIShown)
                    throw ex;

                UIHelper.ShowErrorMessage(ex.Message, "Application Error", Log.GetLogFilePath(null));
            }
            finally
            {
                // Runs on every path, including after the dialog was already closed above.
                UIHelper.CloseProgressDialog();
            }

            Log.Trace("ValvoNor. Import(). Finish");
            return result;
        }

        /// <summary>
        /// Turns (Name, Id) pairs into (Name, URL) pairs: app URL A, Id 42 and a MultipleBOM
        /// configuration give "A/#/spreadsheet/bom/42?multipleMode=true", and other BOM types give
        /// "A/#/spreadsheet/bom/42?"; it returns null when the configuration, API URL or derived
        /// app URL is missing.
        /// </summary>
        List<Tuple<string, string>> GenerationImportedBoMExtLinks(List<Tuple<string, string>> IDs)
        {
            if (_configurationStore.Configuration == null ||
                string.IsNullOrEmpty(_configurationStore.ApiUrl) || 
                IDs == null)
                return null;

            string appUrl = Utils.GetAppUrlByApiUrl(_configurationStore.ApiUrl);

            if (string.IsNullOrEmpty(appUrl))
                return null;

            string multipleModeParam = (ConfigurationStore.Enums.EBOMType.MultipleBOM == _configurationStore.BOMtype) ? "multipleMode=true" : string.Empty;

            List<Tuple<string, string>> links = new List<Tuple<string, string>>();
            foreach(var ptrn in IDs)
                links.Add(new Tuple<string, string>(ptrn.Item1, 
                    string.Format("{0}/#/spreadsheet/bom/{1}?{2}", appUrl, ptrn.Item2, multipleModeParam)));

            return links;
        }

        /// <summary>
        /// Passed unchanged to ImportBOM; only this class or a subclass can set it.
        /// </summary>
        public string ImportRequestQueryParams { get; protected set; }

        /// <summary>
        /// Gets a token with the stored credentials before posting the JSON, returns one (Name, Id)
        /// pair per BOM the server created, or null when there are none, and sends the same
        /// thumbnail set to every created BOM; errors are logged and rethrown to Import's handlers.
        /// </summary>
        List<Tuple<string, string>> PushJSONToSelsaRix(string json, IDictionary<string, byte[]> thumbnails)
        {
            if (string.IsNullOrEmpty(json))
                return null;

            List<Tuple<string, string>> ids = null;

            try
            {
                Log.Debug("ValvoNor. Import(). PushJSONToSelsaRix(). Start");
                var webService = new SelsaRixWebService(_configurationStore.UserLogin, _configurationStore.UserPassword, _configurationStore.ApiUrl);
                webService.GetToken();
                List<SelsaRixDocument> boms = webService.ImportBOM(json, ImportRequestQueryParams);
                Log.Debug("ValvoNor. Import(). PushJSONToSelsaRix(). JSON was send");

                if (boms != null && boms.Count > 0)
                {
                    ids = boms.Select(x => new Tuple<string, string>(x.Name, x.Id)).ToList();

                    if (thumbnails != null && thumbnails.Count() != 0)
                    {
                        foreach(var bom in boms)
                        {
                            Log.Debug("ValvoNor. Import(). PushJSONToSelsaRix(). Start sending thumbnails. bomId:'{0}'. bomName:'{1}'", bom.Id, bom.Name);
                            webService.ImportBOMThumbnails(bom.Id, thumbnails);
                            Log.Debug("ValvoNor. Import(). PushJSONToSelsaRix(). Finish sending thumbnails. bomId:'{0}'. bomName:'{1}'", bom.Id, bom.Name);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "ValvoNor. Import(). PushJSONToSelsaRix(). Error");
                throw;
            }
            Log.Debug("ValvoNor. Import(). PushJSONToSelsaRix(). Finish");

            return ids;
        }

        /// <summary>
        /// Available and used after Import execution
        /// </summary>
        public List<Tuple<string, string>> ImportedIds { get; private set; }

        /// <summary>
        /// Set by the DocumentSerializer constructors; used only if the thumbnail serializer is
        /// null.
        /// </summary>
        protected DocumentSerializer DocumentSerializerHandler { get; set; }
        protected DocumentThubnailSerializer DocumentThubnailSerializerHandler { get; set; }
        /// <summary>
        /// Public so callers can attach it after construction; Import calls it once per created BOM
        /// after the JSON push.
        /// </summary>
        public FilesUploader FilesUploaderHandler { get; set; }

        public bool IsUIShown { get; set; }

        public delegate string DocumentSerializer(T configurationModel);
        /// <summary>
        /// Returns the BOM JSON and also hands back thumbnails as name-to-bytes pairs, which are
        /// forwarded unchanged to the web service.
        /// </summary>
        public delegate string DocumentThubnailSerializer(T configurationModel, out IDictionary<string, byte[]> thumbnails);

        public delegate void FilesUploader(string bomDocumentId, string bomDocumentName);
        
    }
}
