/*
 * Wraps one authenticated web-service session for dashboard work: it opens BOM links in the
 * browser, looks up BOM and catalog documents by model source id or part number, and shows modal
 * pickers for the user to choose one. The constructor must run first; it reuses a stored token or
 * logs in with the configured credentials. The Select methods fetch data through the Get methods,
 * show a wait cursor during the fetch, and log fetch failures and treat them as empty results.
 * ShowBOMSelectionForm builds the shared link dialog and writes the user's property-creation
 * choice back into the shared configuration object.
 */
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Importer.GeneratePartNumber;
using SelsaRix.InternalLogger;
using SelsaRix.GarmeTia;
using SelsaRix.GarmeTia.Models;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.Serializer.Model;
using SelsaRix.UI;
using SelsaRix.UI.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using EventArgs = System.EventArgs;
using SelsaRix.GarmeTia.Models.SelsaRixGraph;
using System.Threading.Tasks;

namespace SelsaRix.Dashboard
{
    public class UIDashboard
    {
        /// <summary>
        /// Native handle used as the owner of the BOM selection dialog, so the dialog stays modal
        /// over the host window.
        /// </summary>
        private readonly nint _parentWindow;
        private readonly SelsaRixWebService _api;
        private readonly string _appUrl;
        private readonly ConfigurationModel _configuration;
        /// <summary>
        /// Passed to the hyperlink message box; its checkbox result is copied back into the
        /// configuration.
        /// </summary>
        private readonly bool _displayOption;
        /// <summary>
        /// Optional callback attached to the Shown event of every dialog this class opens.
        /// </summary>
        private readonly EventHandler _onWindowShown;

        public string SourceProductName { get; private set; }

        public UIDashboard(nint hwnd, string sourceProduct, ConfigurationModel configuration, bool displayOption = false, EventHandler onWindowsShown = null)
        {
            _parentWindow = hwnd;
            SourceProductName = sourceProduct;
            _configuration = configuration;
            _displayOption = displayOption;
            _onWindowShown = onWindowsShown;

            try
            {
                // The wait cursor is reset in the finally block, so it is restored even when login
                // fails.
                UIHelper.SetMouseWaitCursor();

                _appUrl = SelsaRix.GarmeTia.Utils.GetAppUrlByApiUrl(configuration.UrlApi);

                _api = new SelsaRixWebService(configuration);
                // A valid cached token skips the credential login below.
                _api.GetToken(false);

                if (!_api.IsTokenValid())
                {
                    _api.Autorize(configuration.UserLogin, configuration.UserPassword, configuration.UrlApi);
                }
            }
            catch (APIUnauthorizedException apiUnauthorized)
            {
                // Each failure is shown to the user and logged, then rethrown, so the caller never
                // gets a half-built instance with no session.
                UIHelper.ShowConfigurationError(UI.Properties.Resources.msg_AuthTitle, apiUnauthorized.Message, configuration);

                Log.Warn("UIDashboard. ctor(). APIUnauthorizedException: {0}", apiUnauthorized.Message);

                throw apiUnauthorized;
            }
            catch (APIException apiExc)
            {
                UIHelper.ShowMessage($"Command was rejected by server with message:\n'{apiExc.Message}'", EMessageBoxIcon.Error);
                Log.Warn("UIDashboard. ctor(). APIException: {0}", apiExc.Message);

                throw apiExc;
            }
            catch (Exception ex)
            {
                UIHelper.ShowMessage($"Command cannot be processed due to internal error:\n'{ex.Message}'", EMessageBoxIcon.Error);
                Log.Warn("UIDashboard. ctor(). Exception: {0}", ex.Message);

                throw ex;
            }
            finally
            {
                UIHelper.SetMouseDefaultCursor();
            }
        }

        /// <summary>
        /// Forwards with displayOption false and no Shown callback.
        /// </summary>
        public UIDashboard(long hwnd, string sourceProduct, ConfigurationModel configuration)
            : this(new IntPtr(hwnd), sourceProduct, configuration)
        { }

        public string GetBOMDocumentLink(SelsaRixDocument bomDocument)
        {
            var bomType = EBOMType.None;

            // The BOM type is looked up by its enum name text, so the link format follows the
            // document's generation type.
            EnumHelper<EBOMType>.TryGetByName(bomDocument?.GenerationParams?.BomType.ToString(), out bomType);

            return Utils.PrepareBOMDocumentLink(_appUrl, bomDocument.Id, bomType);
        }

        public void NavigateToSelsaRix(SelsaRixDocument bomDocument)
        {
            if (bomDocument == null)
                return;

            Process.Start(GetBOMDocumentLink(bomDocument));
        }

        public void NavigateToDashboard()
        {
            Process.Start($"{_appUrl}/dashboard");
        }

        /// <summary>
        /// Wraps a single source id in a one-element sequence and uses the multi-id overload.
        /// </summary>
        public SelsaRixDocument SelectBomOrCatalog(string modelSourceId, string message = "", string title = "Select BOM or Catalog to be opened:")
        {
            return SelectBomOrCatalog(new[] { modelSourceId }, message, title);
        }

        public SelsaRixDocument SelectBomOrCatalog(IEnumerable<string> modelSourceIds, string message = "", string title = "Select BOM or Catalog to be opened:")
        {
            var openDocuments = new List<SelsaRixDocument>();
            var openCatalogs = new List<SelsaRixDocument>();

            try
            {
                UIHelper.SetMouseWaitCursor();

                // A failed fetch is only logged, so the empty lists then lead to the "nothing
                // found" message.
                GetBomOrCatalogDocuments(modelSourceIds, out openDocuments, out openCatalogs);
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "BOM document was not found on www.selsarix.com");
            }
            finally
            {
                UIHelper.SetMouseDefaultCursor();
            }

            var allDocuments = Enumerable.Empty<SelsaRixDocument>().Concat(openDocuments).Concat(openCatalogs);

            if (!allDocuments.Any())
            {
                UIHelper.ShowMessage(UI.Properties.Resources.msg_LocateNoBOMorCatalog, EMessageBoxIcon.Information, _onWindowShown);
                return null;
            }

            // The message is trimmed to the kinds actually found; for example, "Select BOM or
            // Catalog" becomes "Select Catalog" when only catalogs exist and "Select BOM" when
            // only BOMs exist. Both lists being empty has already returned above.
            if (!openCatalogs.Any())
            {
                message = message.Replace(" or Catalog", "");
            }

            if (!openDocuments.Any())
            {
                message = message.Replace(" BOM or", "");
            }

            return ShowBOMSelectionForm(allDocuments, message, title);
        }


        public SelsaRixDocument SelectCatalog(string partNumber, string message = "", string title = "Select Catalog to be opened:")
        {
            // A blank part number returns null before any server call.
            if (string.IsNullOrEmpty(partNumber))
            {
                Log.Warn("Part Number was blank during selecting catalog.");
                return null;
            }

            var catalogs = new List<SelsaRixDocument>();

            try
            {
                UIHelper.SetMouseWaitCursor();

                GetCatalogsByPartNumber(partNumber, out catalogs);
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "BOM document was not found on www.selsarix.com");
            }
            finally
            {
                UIHelper.SetMouseDefaultCursor();
            }

            if (!catalogs.Any())
            {
                // "BOM or" is removed from the shared message because only catalogs are searched
                // here.
                UIHelper.ShowMessage(UI.Properties.Resources.msg_LocateNoBOMorCatalog.Replace("BOM or", string.Empty), EMessageBoxIcon.Information);
                return null;
            }

            return ShowBOMSelectionForm(catalogs, message, title);
        }

        public void GetCatalogsByPartNumber(string prtNumber, out List<SelsaRixDocument> catalogs)
        {
            // Assigned first so the out list is empty, not null, if the server call throws.
            catalogs = new List<SelsaRixDocument>();

            try
            {
                var graphnodes = _api.GetCatalogListByPartNumber(prtNumber);

                // Each graph node becomes a document tagged CATALOG, so the selection form lists
                // it under the "Catalogs:" heading.
                catalogs = graphnodes.Select
                    (
                          c =>
                          {
                              var doc = new SelsaRixDocument();

                              doc.Id = c.ItemsId;
                              doc.Name = c.Name;
                              doc.GenerationParams = new SelsaRix.GarmeTia.Models.SelsaRixDocument.GenerationParams();
                              doc.GenerationParams.BomType = SelsaRix.GarmeTia.Models.SelsaRixDocument.GenerationParamsBOMType.CATALOG;
                              return doc;
                          }
                    ).ToList();
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "BOM document was not found on www.selsarix.com");
            }
        }

        public void GetBomOrCatalogDocuments(IEnumerable<string> modelSourceIds, out List<SelsaRixDocument> documents, out List<SelsaRixDocument> catalogs)
        {
            documents = new List<SelsaRixDocument>();
            catalogs = new List<SelsaRixDocument>();

            var openDocuments = new List<SelsaRixDocument>();
            var openCatalogs = new List<SelsaRixDocument>();

            try
            {
                // Null or empty ids are skipped; results for every id are added to the same two
                // lists.
                foreach (var sourceId in modelSourceIds)
                {
                    if (!string.IsNullOrEmpty(sourceId))
                    {
                        // The BOM and inventory requests for one id run at the same time, and each
                        // delegate appends only to its own list. A failure surfaces as an
                        // exception caught below, and documents already gathered are still
                        // returned.
                        Parallel.Invoke
                               (
                                   () => openDocuments.AddRange(_api.GetBOMDocuments(SourceProductName, sourceId)),
                                   () => openCatalogs.AddRange(_api.GetInventoryDocuments(SourceProductName, sourceId))
                               );
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "BOM document was not found on www.selsarix.com");
            }

            documents = openDocuments;
            catalogs = openCatalogs;
        }

        public SelsaRixDocument SelectBOMDocument(string modelSourceId, string message = "", string title = "")
        {
            List<SelsaRixDocument> openDocuments = null;

            try
            {
                UIHelper.SetMouseWaitCursor();

                // Null stays in openDocuments on failure, which the check below treats like an
                // empty result.
                openDocuments = _api.GetBOMDocuments(SourceProductName, modelSourceId);
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "BOM document was not found on www.selsarix.com");
            }
            finally
            {
                UIHelper.SetMouseDefaultCursor();
            }

            if (openDocuments == null || openDocuments.Count == 0)
            {
                UIHelper.ShowMessage($"There is no BOM for this Assembly.\nPlease create a BOM.", EMessageBoxIcon.Information);

                return null;
            }

            // A single BOM is returned without asking the user.
            if (1 == openDocuments.Count)
            {
                return openDocuments.First();
            }

            message = !string.IsNullOrWhiteSpace(message) ? message : UI.Properties.Resources.msg_SelectMultipleBOMToOpen;

            return ShowBOMSelectionForm(openDocuments, message, title);
        }

        /// <summary>
        /// Returns the chosen catalog id, or null if the session is missing or the dialog is not
        /// closed with OK.
        /// </summary>
        public string SelectCatalog(string partNumber, NameValuePair<string> defaultCatalog, ICADEntity entity = null, IPropertyWriter _propertyWriter = null)
        {
            if (_api == null)
            {
                return null;
            }

            // With categories enabled, a mapping found from the entity's category property
            // replaces the name and value of the passed default catalog before the dialog opens.
            if (_configuration.UseCategories)
            {
                if (entity != null && _propertyWriter != null)
                {
                    var mapping = GetDefaultCatalog(entity, _propertyWriter);

                    if (mapping != null)
                    {
                        defaultCatalog.Name = mapping.Item1; //name
                        defaultCatalog.Value = mapping.Item2; //value
                    }
                }
            }

            var catalogForm = new CatalogSelectionForm(_api, defaultCatalog, partNumber);

            if (_onWindowShown != null)
            {
                catalogForm.Shown += _onWindowShown;
            }

            catalogForm.ShowDialog();

            return (DialogResult.OK == catalogForm.DialogResult) ? catalogForm.CatalogId : null;
        }

        /// <summary>
        /// Shows the documents as clickable links and returns the clicked one, or null if the
        /// dialog is closed without a click.
        /// </summary>
        private SelsaRixDocument ShowBOMSelectionForm(IEnumerable<SelsaRixDocument> documents, string windowText, string windowTitle)
        {
            string selectedBoMId = string.Empty;

            var links = new List<Tuple<string, string>>();

            // Catalogs are listed first under a label entry whose id is null. Every other document
            // goes under "BOMs:", including ones with no generation parameters.
            var catalogLinks = documents
                .Where(d => d.GenerationParams?.BomType == SelsaRix.GarmeTia.Models.SelsaRixDocument.GenerationParamsBOMType.CATALOG)
                .Select(d => new Tuple<string, string>(d.Name, d.Id));

            if (catalogLinks.Any())
            {
                links.Add(new Tuple<string, string>("Catalogs:", null)); //add label
                links.AddRange(catalogLinks);
            }

            var bomLinks = documents
                .Where(d => d.GenerationParams?.BomType != SelsaRix.GarmeTia.Models.SelsaRixDocument.GenerationParamsBOMType.CATALOG)
                .Select(d => new Tuple<string, string>(d.Name, d.Id));

            if (bomLinks.Any())
            {
                links.Add(new Tuple<string, string>("BOMs:", null)); //add label
                links.AddRange(bomLinks);
            }

            var msgBox = new MessageBoxHyperLinkForm(EMessageBoxIcon.Question, _displayOption);

            msgBox.WindowTitle = windowTitle;
            msgBox.MainLabelText = windowText;
            msgBox.LinkFactory(links);
            // A click stores the id and closes the dialog, which ends the ShowDialog call below.
            msgBox.OnLinkClicked += (string name, string id) =>
            {
                selectedBoMId = id;

                msgBox.Close();
            };

            msgBox.Refresh();

            if (_onWindowShown != null)
            {
                msgBox.Shown += _onWindowShown;
            }

            msgBox.ShowDialog(new WindowWrapper(_parentWindow));

            // The dialog's property-creation choice is written into the configuration shared with
            // the caller, whichever way the dialog was closed.
            _configuration.AllowPropertyCreationIfNotExist = msgBox.AllowPropertyCreation;

            // If nothing was clicked the id is still empty, so no document with a non-empty Id
            // matches and null is returned.
            return documents.FirstOrDefault(d => d.Id.Equals(selectedBoMId));
        }

        /// <summary>
        /// Returns (catalog name, catalog id) for the entity's category, or null when the property
        /// is missing or blank or has no mapping.
        /// </summary>
        private Tuple<string, string> GetDefaultCatalog(ICADEntity entity, IPropertyWriter _propertyWriter)
        {
            string categoryProperty;

            if (_propertyWriter.PropertyExist(entity, _configuration.CategoryProperty, string.Empty, out categoryProperty))
            {
                if (!string.IsNullOrEmpty(categoryProperty))
                {
                    // Each mapping row holds the category value at index 0, the catalog id at
                    // index 1 and the catalog name at index 2, and is matched case-insensitively.
                    // For example, the row ["Bolts","c7","Hardware"] and the property "bolts" give
                    // ("Hardware","c7").
                    var mapping = _configuration.PropertyCatalogMapping?.FirstOrDefault(p => p[0].Equals(categoryProperty, StringComparison.InvariantCultureIgnoreCase));

                    if (mapping != null)
                    {
                        return new Tuple<string, string>(mapping[2], mapping[1]); //name = catalog name, value = catalog id
                    }
                }
            }

            return null;
        }
    }
}
