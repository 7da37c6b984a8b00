using System;
using System.Collections.Generic;
using System.Threading;
using System.ServiceModel;
using System.Linq;
using System.Collections.Concurrent;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelsaRix.Serializer;
using SelsaRix.GarmeTia;
using SelsaRix.UI;
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.Importer.Model;
using SelsaRix.Importer.UploaderServiceReference;
using SelsaRix.GarmeTia.Models.SelsaRixGraph;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.Serializer.Model;
using SelsaRix.InternalLogger;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Importer.Helpers;
namespace SelsaRix.Importer
{
	/// <summary>
	/// Class Importer defines common logic for importing similar to all ECad tools.
	/// Each specific Importer should inherit from this class and provide specific logic.
	/// </summary>
	public class Importer
	{
		#region Properties definition
		// Provide application Data Folder string.
		public string AppDataFolder { get; protected set; }

		// Set SynchronizationContext. Any "heavy" operations started from the current CAD context was moved to this SynchronizationContext.
		// In current implementation (based on the work with windows-forms), the Import, Cancel and OpenWeb are "heavy" operations.
		public SynchronizationContext SynchronizationContext { get; protected set; }

		/// <summary>
		/// Cancellation Token used to stop import.
		/// </summary>
		public CancellationToken CancellationToken { get; set; }

		/// <summary>
		/// Instance of configuration that is used to make import.
		/// </summary>
		public ConfigurationModel Configuration => _configuration;

		/// <summary>
		/// Instance that provide ability to save configuration up to application side.
		/// </summary>
		public Action<ConfigurationModel> SaveConfig { get; set; }

		/// <summary>
		/// Instance of current state of import. This provide ability to state might be changed in any moment and to notify via OnStateChanged instance.
		/// </summary>
		public State<StateType> State { get; protected set; }
		
		/// <summary>
		/// The result of import. Should be documents representing class instances
		/// </summary>
		public List<SelsaRixDocument> ImportedDocuments { get; protected set; }

		#endregion

		#region Callbacks definition

		/// <summary>
		/// Callback that occurs when the import should be done.
		/// Always static callback
		/// </summary>
		static public event Action<List<SelsaRixDocument>> OnImportDone;

		/// <summary>
		/// Callback should be called just immediately before the new BOM instance will be imported to SelsaRix.
		/// Should be defined per CAD.
		/// The return value indicates if the import should be continued or canceled.
		/// </summary>
		public event Func<bool> OnBeforeImport;

		/// <summary>
		/// Callback should be called after import was done.
		/// Should defined for the CAD.
		/// </summary>
		public event Action OnAfterImport;

		/// <summary>
		/// Callback should be called each time whenever the state will be changed.
		/// The main idea is to show some visible indication on the forms to know that something happens on the background.
		/// Should defined per CAD.
		/// </summary>
		public event Action<State<StateType>> OnStateChanged;

		/// <summary>
		/// Callback should be called just immediately after importer create the BOM json.
		/// Should be defined per CAD.
		/// </summary>
		public event Action<string> OnBOMSerialized;

		/// <summary>
		/// Callback should be called just immediately after the BOM instance has been imported to SelsaRix.
		/// Should be defined per CAD.
		/// </summary>
		public event Action<SelsaRixDocument> OnBOMImported;

		/// <summary>
		/// Custom message logic
		///	!!!THIS EVENT WAS CREATED ONLY FOR CATIA DUE TO MACHINE-GUN POPUP SHOW LOGIC!!!
		/// </summary>
		public event Func<bool> OnShouldProvideCustomMessage;

		/// <summary>
		/// Custom message logic
		///	!!!THIS EVENT WAS CREATED ONLY FOR CATIA DUE TO MACHINE-GUN POPUP SHOW LOGIC!!!
		/// </summary>
		public event Func<string> OnCustomMessageProvider;

		#endregion

		#region Variables

		/// <summary>
		/// Local instance or configuration ConfigurationModel
		/// </summary>
		protected ConfigurationModel _configuration;

		/// <summary>
		/// Local instance of Serializer context
		/// </summary>
		protected SerializerContext _serializerContext;

		/// <summary>
		/// Local instance of SelsaRix API
		/// </summary>
		protected SelsaRixWebService _api;

		/// <summary>
		/// Local instance of entity extractor
		/// </summary>
		protected EntityExtractorDelegat _entityExtractorHandler;

		#endregion
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="configuration">configuration with user data and selsarix service url.
		/// !!!can not be NULL!!!</param>
		/// <param name="serializerContext">serializer context that contains state (nodes hierarchy mode hence) that should be applied before the export, can be set to defaults</param>
		/// <param name="extractorHandler">specifig implemetantion that provide custom logic for bom extraction.
		/// !!!can not be NULL!!!</param>
		public Importer(ConfigurationModel configuration, SerializerContext serializerContext, EntityExtractorDelegat extractorHandler)
		{
			// Set parameters, validate and throw exceptions for nulls.
			_configuration = configuration ?? throw new ArgumentException("configuration can not be null");
			_serializerContext = serializerContext ?? throw new ArgumentException("serializerContext can not be null");
			_entityExtractorHandler = extractorHandler ?? throw new ArgumentException("extractorHandler can not be null");
			// The app data folder is resolved once here and used as the target directory for
			// reference files generated during upload.
			AppDataFolder = ConfigurationHelper.GetAppDataFolder(_configuration);

			// Initialize main properties
			State = new SelsaRix.Importer.Model.State<SelsaRix.Importer.Model.StateType>();
			// A configuration already set on the serializer context is kept; the importer's
			// configuration is used only when none was set.
			_serializerContext.Configuration = _serializerContext.Configuration ?? configuration;
			SynchronizationContext = new SynchronizationContext();
		}

		/// <summary>
		/// BeforeImport - called just in the beginning of the import process 
		/// </summary>
		/// <returns></returns>
		private bool BeforeImport()
		{
			Log.Trace("ValvoNor. BeforeImport(). Start.");

			// When a handler is attached, its result is returned straight away and the finish
			// trace below is skipped.
			if (OnBeforeImport != null) { return OnBeforeImport(); }

			Log.Trace("ValvoNor. BeforeImport(). Finished.");
			return true;
		}

		/// <summary>
		/// AfterImport - called at the end of import process 
		/// or from catch block of exception that was occur.
		/// !!! ALWAYS INVOKED !!!
		/// </summary>
		private void AfterImport()
		{
			Log.Trace("ValvoNor. AfterImport(). Start.");
			if (OnAfterImport != null) { OnAfterImport(); }
			Log.Trace("ValvoNor. AfterImport(). Finished.");

			// OnImportDone is static, so every subscriber across importer instances is notified;
			// it receives null when the import failed before documents were set.
			OnImportDone?.Invoke(ImportedDocuments);
		}

		/// <summary>
		/// The main logic to check is the action should be stopped
		/// and to throw exception to break the import to cleanup stuff
		/// </summary>
		protected virtual void ThrowIfCancellationRequested()
		{
			CancellationToken.ThrowIfCancellationRequested();
		}

		/// <summary>
		/// Change state of import.
		/// </summary>
		/// <param name="message">Any message that should be shown to the user</param>
		/// <param name="progress">Importer progress from 0 to 100</param>
		/// <param name="type">Importer progress type when the import can be finished, can be canceled or the import already in progress</param>
		protected void ChangeState(string message, int progress, StateType type)
		{
			// A Canceled state is allowed through even after cancellation is requested; any other
			// state change throws OperationCanceledException, so every progress update is also a
			// cancellation point.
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

			// Change State instance
			State.Message = message;
			State.Progress = progress;
			State.Type = type;

			// Notify caller
			OnStateChanged?.Invoke(State);
		}

		/// <summary>
		/// Simplified version of change state by setting message and progress.
		/// </summary>
		/// <param name="message">Any message that should be shown to the user</param>
		/// <param name="progress">Importer progress from 0 to 100</param>
		protected void ChangeState(string message, int progress)
		{
			ChangeState(message, progress, State.Type);
		}

		/// <summary>
		/// Simplified version of change state by setting message and state.
		/// </summary>
		/// <param name="message">Any message that should be shown to the user</param>
		/// <param name="type">Importer progress type when the import can be finished, can be canceled or the import already in progress</param>
		protected void ChangeState(string message, StateType type)
		{
			ChangeState(message, State.Progress, type);
		}

		/// <summary>
		/// Simplified version of change state by setting message.
		/// </summary>
		/// <param name="message">Any message that should be shown to the user</param>
		protected void ChangeState(string message)
		{
			ChangeState(message, State.Progress, State.Type);
		}

		/// <summary>
		/// Provide Logic-less direct access to ChangeState() method to launch custom messages.
		/// </summary>
		/// <param name="message">Any message that should be shown to the user</param>
		public void SetCaptionMessage(string message)
		{
			ChangeState(message);
		}

		/// <summary>
		/// Notify call about BOM that was just has been serialized from CAD
		/// </summary>
		/// <param name="json">json that was just has been serialized from CAD</param>
		protected void OnBOMSerializedCallback(string json)
		{ OnBOMSerialized?.Invoke(json); }

		/// <summary>
		/// Init application logger
		/// </summary>
		protected virtual void InitLogger()
		{
			Log.Init(ConfigurationHelper.GetAppDataFolder(_configuration), _configuration.LogLevel);
		}

		/// <summary>
		/// Check is the configuration is defined.
		/// Before is user could or could not provide them during the installation procedure this check was mandatory
		/// In current implementation BUT during the first run have to be shown models to set them ;)
		/// </summary>
		/// <returns>TRUE - configuration is set, FALSE - no</returns>
		protected virtual bool CheckConfiguration()
		{
			if (string.IsNullOrEmpty(_configuration.UserLogin) || 
				string.IsNullOrEmpty(_configuration.UserPassword))
			{
				Log.Warn("SelsaRix Configuration is not set.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Check is the connection could be establish
		/// The logic inside create the local instance of SelsaRix WEB service
		/// with user credentials and try to refresh auth token.
		/// If this step failed the check return FALSE
		/// </summary>
		/// <returns>TRUE - connection established, FALSE - no</returns>
		protected virtual bool CheckConnection()
		{
			// A new web service instance replaces any previous one each time, so credentials
			// changed in settings take effect on the next check.
			_api = new SelsaRixWebService(_configuration.UserLogin, _configuration.UserPassword, _configuration.UrlApi);

			try
			{
				_api.GetToken(false);
				// When the cached token is not valid, a full authorization is done with the stored
				// credentials; any exception makes the check return false.
				if (!_api.IsTokenValid())
				{
					_api.Autorize(_configuration.UserLogin, _configuration.UserPassword, _configuration.UrlApi);
				}				
				return true;
			}
			catch (Exception e)
			{
				Log.Warn(e, "Please check your SelsaRix credentials and Internet access.");
				return false;
			}
		}

		/// <summary>
		/// Method try to get exists widgets list from the cloud and suggest it to the user as possible options.
		/// </summary>
		/// <returns>List of string - widgets names</returns>
		protected IEnumerable<string> GetCatalogs()
		{
			// The connection is opened lazily; an existing _api instance is reused even if its
			// token has since expired.
			if (_api == null && !CheckConnection())
			{
				throw new ArgumentException("Failed to establish connection with the selsarix web services.");
			}
			return _api.GetCatalogList().Select(c => c.Id);
		}

		/// <summary>
		/// Get selected catalog name from the API trough the selsaRix.
		/// Method is used in DoImportInternal() when the widget from the configuration was changed and refreshed from the cloud
		/// This actions was took place in settings window and after the change DefaultWidget also has been changed.
		/// </summary>
		/// <returns>Widget name</returns>
		public string GetSelectedCatalogName()
		{
			if (_api == null && !CheckConnection())
			{
				throw new ArgumentException("Failed to establish connection with the selsarix web services.");
			}

			var defaultWidgetName = ConfigurationHelper.GetDefaultCatalogName(_configuration);
			var currentCatalogName = _configuration.SelsaRixCatalog.Name;

			// A catalog name other than the default is checked against the cloud list; if it no
			// longer exists there, the configuration is reset to the default name with no value.
			if (!currentCatalogName.Equals(defaultWidgetName))
			{
				var catalog = _api.GetCatalogList()?.FirstOrDefault(c => c.Name.Equals(currentCatalogName));
				if (catalog == null)
				{
					// NEED TO RESET THE CONFIG TO DEFAULT VALUES
					_configuration.SelsaRixCatalog.Name = defaultWidgetName;
					_configuration.SelsaRixCatalog.Value = null;
					return defaultWidgetName;
				}

				return currentCatalogName;
			}
			return defaultWidgetName;
		}

		/// <summary>
		/// DoImportInternal() is LOGICAL EMPLOYEE and it defines calling each logic as follows:
		///
		/// 1) Check configuration and connection.
		/// 3) Check cloud settings
		/// 4) Extract BOM (call abstract logic)
		/// 5) Serialize BOM to Json (protected logic)
		/// 6) Send JSON to create BOM in SelsaRix (protected logic)
		/// 7) Send files to create BOM in SelsaRix (protected logic)
		/// </summary>
		/// <returns>TRUE - success</returns>
		protected virtual bool DoImportInternal()
		{
			// Initialize. set state to Initialization.
			ChangeState("Initialization", 0, StateType.Pending);

			// Check configuration and try to establish connection
			if (string.IsNullOrWhiteSpace(_api?.Token))
			{
				if (!CheckConfiguration())
				{
					ChangeState("You didn't set a configuration. Please visit the Settings dialog and configure yourSelsaRix user email and password.", 0, StateType.Failed);
					return false;
				}

				if (!CheckConnection())
				{
					ChangeState("Connection to www.bomcloud.example cannot be establish. Please check your SelsaRix credentials and Internet access.", 0, StateType.Failed);
					return false;
				}
			}

			// LEAVE IT IN THE CASE WHEN THE FIRST CHECK CONFIGURATION WILL GET FALSE
			if (!CheckConfiguration()) { return false; }

			// Check cloud settings
			if(!CheckCloudSettings()){ return false; }

			// Main logic start
			ChangeState("Preparing to export...", 10);

			ChangeState("Extracting data...", 30);
			// extract the model from CAD
			var extractorResult = _entityExtractorHandler(this).ToList();

			// Check catalog
			if (!CheckSelsaRixStorage(extractorResult)) { return false; }

			ChangeState("Extracting data...", 35);
			if (extractorResult == null)
			{
				ChangeState("Metadata extraction fail", StateType.Failed);
				Log.Warn("Metadata extraction fail. entity is null.");
				return false;
			}
			
			if (extractorResult.Count == 0)
			{
				ChangeState("No data to extract", StateType.Canceled);
				return false;
			}

			// Get BOM object
			ChangeState("Serializing model...", 50);
			// The serializer receives GetCatalogs as a delegate, so it can query catalog ids
			// through the same API instance on demand; OnIdle lets a cancellation request stop the
			// serialization between steps.
			var serializer = new BOMSerializer(extractorResult, _serializerContext, GetCatalogs);
			serializer.OnIdle += ThrowIfCancellationRequested;
			serializer.OnStateChanged += param =>
			{
				ChangeState($"Serializing: {param}");
			};
			serializer.GetBoMObject(_configuration.BOMtype);

			// Send BOM object to the SelsaRix cloud
			ChangeState("Sending data...", 60);
			
			// Get all data to send
			var bom = serializer.BoMStructure;
			var catalog = serializer.CatalogStructure;
			var catalogDocument = catalog?.inventorydocument?.ToList() ?? new List<BoMDocument>();
			// With exactly one catalog document its own item list is used directly, so later
			// removals from that document are seen through catalogItemList; with several documents
			// a flattened copy is built instead.
			var catalogItemList = catalogDocument.Count != 1 ? catalogDocument?.SelectMany(i => i.items)?.ToList() : catalogDocument[0].items;
			var catalogsDictionary = new Dictionary<string, BoMStructure>();

			// collect deleted items
			if (bom != null)
			{
				var catalogExcludeList = new List<BoMDocumentItem>();
				// Each catalog item is looked up on the server by part number concurrently, so
				// every write to the shared exclusion list and dictionary is taken under a lock.
				Parallel.ForEach(catalogItemList, (item, loopState) =>
				{
					var partNumber = item.name;
					var catalogListByPartNumber = _api?.GetCatalogListByPartNumber(partNumber);

					if (catalogListByPartNumber == null || catalogListByPartNumber.Count == 0)
					{ return; }

					// A part number found in two or more catalogs is left out of both the new
					// catalog and every existing one, because it has no single catalog to merge
					// into.
					if (catalogListByPartNumber.Count >= 2)
					{
						lock (catalogExcludeList)
						{
							catalogExcludeList.Add(item);
						}
						var catalogListNames = catalogListByPartNumber.Select(c => c.Name);
						Log.Warn("Skip '" + partNumber + "' because it already exist in multiple catalogs: " + string.Join(", ", catalogListNames));
						return;
					}

					var firstNode = catalogListByPartNumber.FirstOrDefault();
					// The catalog key falls back to ItemsId when the node has no Id, so items
					// whose node returns only ItemsId still group under one merge target.
					var catalogId = string.IsNullOrEmpty(firstNode.Id) ? firstNode.ItemsId : firstNode.Id;
					lock (catalogsDictionary)
					{
						// The first item seen for a catalog id creates a clone of its source
						// document with an empty item list and mergeDocumentId set; later items
						// for the same id are only appended to that clone.
						if (!catalogsDictionary.ContainsKey(catalogId))
						{
							var value = new BoMStructure();
							BoMDocument currentCatalog = null;
							if (catalogDocument.Count == 1)
							{
								currentCatalog = catalogDocument.First();
							}
							else
							{
								foreach (var currentDoc in catalogDocument)
								{
									// With several documents, the owning document is found by
									// reference equality with the item; if several documents hold
									// the same item, the last match wins.
									var docItem = currentDoc.items.FirstOrDefault(i => i == item);
									if (docItem != null)
									{ currentCatalog = currentDoc; }
								}
							}
							
							var cloneDoc = currentCatalog.Clone();
							cloneDoc.mergeDocumentId = catalogId;
							cloneDoc.items = new List<BoMDocumentItem>();
							value.inventorydocument = new List<BoMDocument> { cloneDoc };
							catalogsDictionary.Add(catalogId, value);
						}
						catalogsDictionary[catalogId].inventorydocument.FirstOrDefault().items.Add(item);
						lock (catalogExcludeList)
						{
							catalogExcludeList.Add(item);
						}
					}
				});

				// Exclude from Catalog Import
				foreach (var item in catalogExcludeList)
				{
					foreach (var document in catalogDocument)
					{
						document.items.Remove(item);
					}
				}
			}

			// collect catalog items
			catalogItemList = catalogDocument.Count != 1 ? catalogDocument?.SelectMany(i => i.items)?.ToList() : catalogDocument[0].items;

			// exclude document with 0 items
			if (catalog != null) { catalog.inventorydocument = catalog.inventorydocument?.Where(i => i.items.Count != 0); }
			
			// Sending data
			string bomId = null;
			List<SelsaRixDocument> importedBoms = null;
			List<SelsaRixDocument> importedCatalogs = new List<SelsaRixDocument>();
			var catalogIds = new List<string>();

			// PARALLEL_CONFIG
			var parallelOptions = new ParallelOptions()
			{
				CancellationToken = CancellationToken
			};

			// refresh google drive token
			RefreshGoogleDriveToken();

			// The new catalog and the BOM are sent at the same time; both branches observe the
			// same cancellation token through parallelOptions.
			Parallel.Invoke(parallelOptions,
				() =>
				{
					if(catalogItemList == null || !catalogItemList.Any()) { return; }

					SendCatalog(catalog, serializer, ref importedCatalogs, ref catalogIds, parallelOptions);
				},
				() =>
				{
					// Nothing to send if there is no BOM in the model
					if (bom == null) { return; }

					var json = serializer.GetJSON(bom);
					if (string.IsNullOrWhiteSpace(json))
					{
						Log.Warn("BOM Serialization fail. json:'{0}'", json);
						return;
					}
					OnBOMSerialized?.Invoke(json);
					
					// Send BOM JSON to the main import procedure
					importedBoms = ImportBOM(json, _configuration.BOMtype);
					// bomId stays null when the BOM branch returns early; later steps use that
					// null to skip linking and to report the imported catalogs instead.
					bomId = importedBoms.First().Id;
				}
			);

			// Send widgets
			Parallel.ForEach(catalogsDictionary.Values, parallelOptions, (item, loopState) =>
			{
				SendCatalog(item, serializer, ref importedCatalogs, ref catalogIds, parallelOptions);
			});

			ChangeState("Removing old data...", 70);

			// Purchased BOM cleanup runs after all sends, so it only removes server documents once
			// the new data has been uploaded.
			RemovePurchasedBOM(serializer.SourceProductName, serializer.BoMDocuments);

			// Linking needs both a BOM id and at least one catalog id; each catalog is linked
			// separately and a failed link is only logged, not treated as a failed import.
			if (!string.IsNullOrEmpty(bomId) && catalogIds.Any())
			{
				Parallel.ForEach(catalogIds, (catalogId, loopState) =>
				{
					var resultLinking = LinkBomToCatalog(bomId, catalogId, parallelOptions);
					if (!resultLinking)
					{
						Log.Warn("Linking BOM to Catalog failed. bomId:'" + bomId + "' catalogId:'" + catalogId + "'");
					}
				});
			}

			//Import Failed
			if (string.IsNullOrEmpty(bomId) && !catalogIds.Any())
			{
				ChangeState("Data sending fail", StateType.Failed);
				Log.Warn("JSON sending fail. entity is null.");
				return false;
			}

			// The reported documents are the BOM when one was created, otherwise the catalogs.
			ImportedDocuments = (bomId != null)
				? importedBoms
				: importedCatalogs;

			// Check the state of import
			var successAction = ImportedDocuments.First().DocumentUpdatedVersion == 0L ? "created" : "updated";
			var importState = $"{EnumHelper.GetDisplayName(_configuration.BOMtype)} successfully {successAction}";

			// The custom suffix is appended only when the handler asks for it, which keeps the
			// default success text unchanged for other CAD tools.
			if (OnShouldProvideCustomMessage?.Invoke() == true)
				importState += OnCustomMessageProvider.Invoke();

			ChangeState(importState, 100, StateType.Success);
			return true;
		}

		/// <summary>
		/// Entry point of the import procedure.
		/// Template Pattern.
		/// Should be defined as base ang shouldn't be redefine in concrete decedents (ideal template pattern).
		/// Redefine DoImportInternal() instead) 
		/// </summary>
		/// <returns>TRUE - success, FALSE - fail</returns>
		public virtual bool Import()
		{
			// The result is cleared first so AfterImport never reports documents left over from an
			// earlier run.
			ImportedDocuments = null;

			// Init Log
			InitLogger();

			try
			{
				// Check can we continue import or not
				if (!BeforeImport())
				{
					Log.Info("Importer.Import(). Import attempt has been cancelled.");
					return false;
				}

				// Import
				return DoImportInternal();
			}
			catch (OperationCanceledException)
			{
				// A cancellation is logged and reported as Canceled but returns true, so callers
				// do not treat it as a failure.
				Log.Debug("ImportBOM canceled");
				ChangeState("Canceled", StateType.Canceled);
				return true;
			}
			catch (Exception e)
			{
				Log.Error(e, "ValvoNor. ImportBOM(). msg:'{0}'", e.Message);
				ChangeState("Application Error", StateType.Failed);
				return false;
			}
			finally
			{
				// AfterImport runs on success, failure, cancellation and an early BeforeImport
				// refusal alike.
				AfterImport();
			}
		}

		/// <summary>
		/// Get BOM document count on SelsaRix by PartNumber.
		/// Should be called before Import().
		/// Connection procedure will be called if user still is not OAuth Authorized
		/// </summary>
		/// <param name="bomPartNumber">Search Key - BOM Part Number</param>
		/// <returns>Documents Count. -1 - Fail.</returns>
		public int GetBOMDocumentsCountByPartNumber(string bomPartNumber)
		{
			// Connect procedure
			if (string.IsNullOrWhiteSpace(_api?.Token))
			{
				if (!CheckConfiguration())
				{
					Log.Debug("You didn't set a configuration. Please visit the Settings dialog and configure yourSelsaRix user email and password.", 0, StateType.Failed);
					return -1;
				}

				if (!CheckConnection())
				{
					Log.Debug("Connection to www.bomcloud.example cannot be establish. Please check your SelsaRix credentials and Internet access.", 0, StateType.Failed);
					return -1;
				}
			}

			if (string.IsNullOrEmpty(bomPartNumber))
			{
				return -1;
			}

			try
			{
				return _api.GetBOMDocumentsByPartNumber(bomPartNumber).Count();
			}
			catch (SelsaRix.GarmeTia.APIException e)
			{
				Log.Debug(e, "ValvoNor. GetBOMDocumentsCountByPartNumber(). APIException has been catch.");
				return -1;
			}
		}

		/// <summary>
		/// Refresh google drive token if needed
		/// </summary>
		private void RefreshGoogleDriveToken()
		{
			try
			{
				// update google drive token
				if (_configuration.CloudType == ECloudType.GoogleDrive)
				{
					var configuration = _api.RefreshGoogleDriveToken(_configuration.CloudConfiguration);
					if (!string.IsNullOrEmpty(configuration))
					{
						_configuration.CloudConfiguration = configuration;

						// Save Configuration
						SaveConfig?.Invoke(_configuration);
					}
				}
			}
			catch (Exception e)
			{
				Log.Error("Importer. RefreshGoogleDriveToken(). message " + e.Message);
			}
		}

		private bool CheckSelsaRixStorage(IEnumerable<ICADEntity> entities)
		{
			if(Configuration.CloudType != ECloudType.SelsaRix) { return true; }

			try
			{
				// Only the hierarchy under the first entity is measured, and entries without a
				// file path are skipped.
				var localEntityFileList = Helpers.Utils.GetFlatHierarchy(entities.First(), true)
					.Select(e => e.FilePath)
					.Where(s => !string.IsNullOrEmpty(s))
					.ToList();

				long localEntityListLength = 0;
				
				foreach (var localFile in localEntityFileList)
				{
					var fileInfo = new System.IO.FileInfo(localFile);
					var currentEntityLength = fileInfo.Length;
					localEntityListLength += currentEntityLength;
				}

				// Get available free space
				var storageSizeToken = _api.GetCloudFreeSpace();
				var freeSpace = storageSizeToken.StorageSize - storageSizeToken.StorageSizeUsed;
				// The free space must be at least four times the total local file size; for
				// example 500 MB of files needs 2 GB free.
				var localEntityListLengthCoef = localEntityListLength * 4;
				if (freeSpace < localEntityListLengthCoef)
				{
					var bytesToGigabytesTotal = GarmeTia.Utils.BytesToGigabytes(storageSizeToken.StorageSize);
					var bytesToGigabytesAvailable = GarmeTia.Utils.BytesToGigabytes(storageSizeToken.StorageSize - storageSizeToken.StorageSizeUsed);

					var message = "Attention: You do not have enough available SelsaRix Storage for this operation.\n\n" + $"You have {bytesToGigabytesAvailable:0.00} Gb of {bytesToGigabytesTotal:0.00} Gb available.\nTo request more storage, contact SelsaRix support.";
					var anchors = new List<Tuple<string, string>>
					{
						new Tuple<string, string>("support@bomcloud.example", "mailto:support@bomcloud.example")
					};
					UIHelper.ShowMessage(message, "[SelsaRix]:", EMessageBoxIcon.Warning, anchors, null);
					return false;
				}
			}
			catch (Exception)
			{
				Log.Error("Importer.CheckSelsaRixStorage(). Failed to check selsarix storage available size.");
			}
			
			return true;
		}

		/// <summary>
		/// Check cloud settings if required
		/// </summary>
		protected bool CheckCloudSettings()
		{
			// Cloud checks are made only for Autodesk A360
			if (Configuration.CloudType == ECloudType.AutodeskA360)
			{
				// The cloud configuration holds base64-encoded JSON, and its access_token is used
				// to look for a project named SelsaRix in the A360 storage.
				var json = GarmeTia.Utils.DeserializeJSON<dynamic>(GarmeTia.Utils.Base64Decode(Configuration.CloudConfiguration));
				string accessToken = json.access_token;
				if (!_api.ProjectExistInA360(accessToken, "SelsaRix", "https://developer.api.autodesk.com"))
				{
					MessageBox.Show("SelsaRix project not found in Autodesk A360 storage. In order to save data to Autodesk A360 you must have an existing project called SelsaRix in your A360 storage area.\n\nPlease go to Autodesk A360 and create an SelsaRix project or choose another storage option.\n\nOperation Halted.", "[SelsaRix]:", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Delete Purchased Item Bom child documents
		/// </summary>
		protected virtual void RemovePurchasedBOM(string sourceProduct, IEnumerable<BoMDocumentItem> documentList)
		{
			if (_configuration.BOMtype != EBOMType.PurchasedBOM) { return; }

			// Only packages without child items are considered, and for each one every purchased
			// BOM document the server holds under that source product and source id is deleted.
			var packageOfBOMs = documentList
				.Where(d => d.type == CADEntityType.Package.ToString())
				.Where(d => d.items == null || d.items.Count == 0);

			// Check for Child Documents
			foreach (var packageOfBOM in packageOfBOMs)
			{
				ThrowIfCancellationRequested();

				var connectedBOMDocumentList = _api.GetBOMDocuments(sourceProduct, packageOfBOM.sourceId, EBOMType.PurchasedBOM.ToString());
				foreach (var connectedBOM in connectedBOMDocumentList)
				{
					_api.DelBOMDocument(connectedBOM.Id);
					Log.Warn("BOM with name " + connectedBOM.Name + "(" + connectedBOM.Id + ") has been deleted.");
				}
			}
		}

		/// <summary>
		/// Import BOM - call service method to create BoM on the cloud
		/// </summary>
		/// <param name="json">Serialized BOM Model</param>
		/// <param name="bomType">Selected BOM type from the Configuration</param>
		/// <returns>List of SelsaRixDocument - return received models that contains Id in cloud</returns>
		protected List<SelsaRixDocument> ImportBOM(string json, EBOMType bomType)
		{
			ThrowIfCancellationRequested();

			Log.Trace("ValvoNor. ImportBOM(). Start.");

			var info = $"bomType={bomType}";

			try
			{
				List<SelsaRixDocument> returnBOM;

				// this is CatalOg case. for now catalog and parts list are identical in the way we import them.
				if (bomType == EBOMType.PartCatalog || bomType == EBOMType.PartsList)
				{
					returnBOM = _api.ImportPartCatalog(json, info);
					Log.Debug("ValvoNor. ImportBOM(). PartCatalog import Finished. JSON was send");
				}
				else
				{
					returnBOM = _api.ImportBOM(json, info);
					Log.Debug("ValvoNor. ImportBOM(). BOM Import Finished. JSON was send");
				}

				// Subscribers get only the first returned document, or null when the server
				// returned none.
				OnBOMImported?.Invoke(returnBOM.FirstOrDefault());

				return returnBOM;
			}
			catch (SelsaRix.GarmeTia.APIException e)
			{
				// An API error is logged and turned into a null result, which callers using First
				// or Select on it will then trip over.
				Log.Debug(e, "ValvoNor. ImportBOM(). APIException has been catch.");
				return null;
			}
		}

		/// <summary>
		/// Call service method to link created BOM to the Catalog
		/// </summary>
		/// <param name="bomId">Created BOM Id that returned from CreateBomInSelsaRix()</param>
		/// <param name="catalogId">Appropriate catalog Id to linkage</param>
		/// <param name="parallelOptions">Packaged parameters for parallel operations</param>
		/// <returns>Return the call result TRUE/FALSE</returns>
		protected bool LinkBomToCatalog(string bomId, string catalogId, ParallelOptions parallelOptions = null)
		{
			// Inside parallel work the token from parallelOptions is checked directly; otherwise
			// the overridable ThrowIfCancellationRequested is used.
			if (parallelOptions == null)
			{
				ThrowIfCancellationRequested();	
			}
			else
			{
				parallelOptions.CancellationToken.ThrowIfCancellationRequested();
			}

			Log.Trace("ValvoNor. LinkBomToCatalog(). Start.");
			try
			{
				var linkedResult = _api.LinkBomToCatalog(bomId, catalogId);
				if (linkedResult)
				{
					Log.Debug("ValvoNor. LinkBomToCatalog(). BOM Document was successfully linked to Inventory.");
				}
				else
				{
					Log.Debug("ValvoNor. LinkBomToCatalog(). BOM Document was not linked to Inventory.");
				}
				return linkedResult;
			}
			catch (SelsaRix.GarmeTia.APIException e)
			{
				Log.Warn(e, "ValvoNor. LinkBomToCatalog(). APIException has been catch.");
				return false;
			}
		}

		/// <summary>
		/// Check if the file required to send
		/// </summary>
		/// <param name="refFile"></param>
		/// <returns></returns>
		private bool IsRefFileRequired(CADReferenceData refFile)
		{
			// gather preview for open bom storage
			if (refFile.Type == CADReferenceDataType.Preview) {return true; }

			// if local files - ignore
			if (_configuration.CloudType == ECloudType.NA) { return false; }

			// cloud disabled
			if (string.IsNullOrEmpty(_configuration.CloudConfiguration)) { return false; }

			switch (refFile.Type)
			{
				case CADReferenceDataType.Web3DPDFViews:
					return EPDFGenerationType.Web3DPDFViews == _configuration.CloudPDFType;

				case CADReferenceDataType.EmbeddedPDFViews:
					return EPDFGenerationType.EmbeddedPDFViews == _configuration.CloudPDFType;

				case CADReferenceDataType.File:
					return _configuration.CloudSendCadFiles;

				case CADReferenceDataType.Drawing:
					return _configuration.CloudSendDrawingFiles;

				case CADReferenceDataType.DrawingDXF:
					return _configuration.CloudSendDXFDrawingFiles;

				case CADReferenceDataType.ModelStep:
					return _configuration.CloudSendStepModelFiles;

				case CADReferenceDataType.ModelSTL:
					return _configuration.CloudSendSTLModelFiles;
			}

			// Any reference type not listed here is sent whenever a cloud is configured.
			return true;
		}

		/// <summary>
		/// Temporary files marked for delete by importer itself
		/// </summary>
		/// <param name="refFile">Reference data</param>
		/// <returns></returns>
		private bool IsRefFileTemporary(CADReferenceData refFile)
		{
			// if file reference - get temporary flag
			var fileReference = refFile as CADFileReference;
			// A file reference carries its own Temporary flag, which takes priority over the
			// type-based rule below.
			if (fileReference != null)
			{
				return fileReference.Temporary;
			}

			switch (refFile.Type)
			{
				// generated images - mark as temporary
				case CADReferenceDataType.Preview:
				case CADReferenceDataType.Web3DPDFViews:
				case CADReferenceDataType.EmbeddedPDFViews:
					return true;

				// cad files - use file as they are
				case CADReferenceDataType.File:
				case CADReferenceDataType.Drawing:
				case CADReferenceDataType.DrawingDXF:
				case CADReferenceDataType.ModelStep:
				case CADReferenceDataType.ModelSTL:
					return false;
			}

			return false;
		}

		/// <summary>
		/// Create upload file structure for file to use by background service
		/// </summary>
		/// <param name="parentId">parent item id</param>
		/// <param name="sourceId">source id</param>
		/// <param name="refFile">generation required reference file</param>
		/// <returns>upload file instance or null if there is no file</returns>
		protected UploadFile GetUploadFile(string parentId, string sourceId, CADReferenceData refFile)
		{
			string path;
			try
			{
				// The file is written into the app data folder only when it is not already on
				// disk; a null path or an exception skips this reference instead of failing the
				// upload.
				path = refFile.SaveIfNotExist(AppDataFolder);
				if (path == null)
				{
					Log.Warn("Reference file is not exist. type:'{1}'. path:'{2}'. model:'{0}'. ", refFile.Name, refFile.Type, refFile.FilePath);
					return null;
				}
			}
			catch (Exception ex)
			{
				Log.Warn(ex, "Reference file cannot be created. type:'{1}'. model:'{0}'. ", refFile.Name, refFile.Type);
				return null;
			}

			Log.Debug("ValvoNor. GetUploadFile(). Reference file added. type:'{1}'. path:'{2}'. model:'{0}'.", refFile.Name, refFile.Type, path);
			return new UploadFile
			{
				fileType = EnumHelper.GetDisplayName(refFile.Type),
				parentId = parentId,
				sourceId = sourceId,
				filePath = path,
				delete = IsRefFileTemporary(refFile)
			};
		}

		/// <summary>
		/// Iterates over bom references and returns those required by settings
		/// </summary>
		/// <param name="bomReferences">complete references list</param>
		/// <returns>required references list</returns>
		protected IEnumerable<UploadFile> GetRequiredRefFiles(IEnumerable<BoMReferences> bomReferences)
		{
			if (bomReferences == null) yield break;

			Log.Trace("ValvoNor.ImportFiles(). Start.");

			// References are deduplicated by parent id, source id and reference type, keeping the
			// first of each group, then ordered by the numeric reference type so uploads go in a
			// fixed order.
			var bomReferencesGrouped = bomReferences
				.GroupBy(br =>
				{
					return $"{br.ParentSourceId}{br.BomSourceId}{br.CADReference.Type}";
				})
				.Select(group =>
				{
					return group.First();
				})
				.OrderBy(br => (int)br.CADReference.Type);

			foreach (var br in bomReferencesGrouped)
			{
				// The enumeration is lazy, so cancellation is checked for each file while the
				// caller runs ToArray.
				ThrowIfCancellationRequested();

				var parentId = br.ParentSourceId;
				var sourceId = br.BomSourceId;
				var refFile = br.CADReference;

				if (refFile == null || !IsRefFileRequired(refFile))
				{
					continue;
				}
				
				var result = GetUploadFile(parentId, sourceId, refFile);

				if (result != null)
				{
					yield return result;
				}
			}
		}
		/// <summary>
		/// Check is the catalog is really catalog and not a widget or part catalog and send it
		/// </summary>
		/// <param name="catalogStructure">json of catalog</param>
		/// <param name="serializer">serializer instance</param>
		/// <param name="importedCatalogs">imported catalogs list instance</param>
		/// <param name="catalogIds">catalog ids list instance (will be filled in this method)</param>
		/// <param name="parallelOptions">parallel options</param>
		protected virtual void SendCatalog(BoMStructure catalogStructure, BOMSerializer serializer, ref List<SelsaRixDocument> importedCatalogs, ref List<string> catalogIds, ParallelOptions parallelOptions = null)
		{
			var json = serializer.GetJSON(catalogStructure);

			if (string.IsNullOrWhiteSpace(json))
			{
				Log.Warn("CATALOG Serialization fail. json:'{0}'", json);
				return;
			}
			OnBOMSerialized?.Invoke(json);

			// Several catalogs may be sent at once from parallel branches, so each result is
			// appended to the caller's list under the same lock.
			var currentImported = ImportBOM(json, EBOMType.PartCatalog);
			// catalogIds is shared by the parallel senders and is only appended under its lock.
			lock (catalogIds)
			{
				catalogIds.AddRange(currentImported.Select(i => i.Id));
				importedCatalogs.AddRange(currentImported);
			}

			// Send additional data (CAD Files, CAD Configurations, DWG's, CAD preview image, Web3DPDFView images)
			ChangeState("Sending files...", 65);
			if (parallelOptions == null)
			{
				ThrowIfCancellationRequested();
			}
			else
			{
				parallelOptions.CancellationToken.ThrowIfCancellationRequested();
			}

			foreach (var currentCatalog in catalogStructure.inventorydocument)
			{
				var catalogItemNames = currentCatalog.items.Select(i => i.name);

				var bomReferences = serializer.BoMReferences
					.Where(r => catalogItemNames.Contains(r.Key))
					.Aggregate(new List<BoMReferences>(), (resultList, references) =>
					{
						if (references.Value != null && references.Value.Any())
						{
							resultList.AddRange(references.Value);
						}
						return resultList;
					});

				// The matching imported document is found by catalog name, or by the merge id for
				// catalogs merged into an existing one.
				var importedBoM = currentImported.FirstOrDefault(i => i.Name.Equals(currentCatalog.name) || i.Id.Equals(currentCatalog?.mergeDocumentId ?? string.Empty));

				// Import files
				ImportFiles(bomReferences, importedBoM);
			}
		}

		/// <summary>
		/// Call service method to import all required files to review by the SelsaRix app
		/// </summary>
		/// <param name="bomReferences">Serializer packaged references and appropriate URLs (used for BOM reference data: CAD Files, CAD Configurations, DWG's, CAD preview image, Web3DPDFView images)</param>
		/// <param name="importedBoM">BOM Document to link files</param>
		/// <returns></returns>
		protected virtual bool ImportFiles(List<BoMReferences> bomReferences, SelsaRixDocument importedBoM)
		{
			if (importedBoM == null)
			{
				Log.Warn("ValvoNor.ImportFiles(). SKIP. there is no BOM/Catalog imported. '{0}'", importedBoM);
				return false;
			}

			Log.Trace("ValvoNor.ImportFiles(). Start.");

			// The background uploader is reached over a local named pipe with no transport
			// security, so it must be running on this machine for files to be sent.
			var serviceBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
			var serviceEndpoint = new EndpointAddress("net.pipe://localhost/SelsaRix/UploaderService");

			UploaderServiceClient uploaderServiceClient = null;

			try
			{
				uploaderServiceClient = new UploaderServiceClient(serviceBinding, serviceEndpoint);
				uploaderServiceClient.Open();

				Log.Debug("ValvoNor.ImportFiles(). Service state:'{0}'.", uploaderServiceClient.State);

				// Prepare configuration to pass
				var configuration = new UploadConfiguration();
				configuration.selsaRixLogin = _configuration.UserLogin;
				configuration.selsaRixPassword = _configuration.UserPassword;
				configuration.selsaRixUrl = _configuration.UrlApi;
				configuration.storageSettings = _configuration.CloudConfiguration;

				// Send 2D Preview images
				var requestBase = new UploadFilesRequest();
				requestBase.configuration = configuration;
				requestBase.bomDocumentId = importedBoM.Id;
				requestBase.bomDocumentType = importedBoM.DocumentType;
				requestBase.projectName = importedBoM.Name;

				// All requests reuse one request object; a fresh requestId is set before each send
				// so each batch is tracked separately.
				if (Configuration.SendThumbnails)
				{
					var bomReferencesPewView = bomReferences.Where(br => br.CADReference.Type == CADReferenceDataType.Preview);
					var uploadFilesPreview = GetRequiredRefFiles(bomReferencesPewView).ToArray();

					if (uploadFilesPreview.Length > 0)
					{
						requestBase.requestId = Guid.NewGuid().ToString();
						requestBase.storageType = EStorageType.SelsaRix;
						requestBase.files = uploadFilesPreview;

						var resultPreview = uploaderServiceClient.UploadFiles(requestBase);

						Log.Debug($"ValvoNor.ImportFiles(). {uploadFilesPreview.Length} Images has been send to service. result:'{resultPreview}'");
					}
				}

				// Send 3D Preview images
				if (_configuration.CloudSend3DViews && EBOMType.PartsList != _configuration.BOMtype)
				{
					// Convert only Web3D NCD
					var uploadFile3DViews = bomReferences
						.Where(br => br.CADReference.Type == CADReferenceDataType.File)
						.Select(br =>
						{
							var uploadFile = GetUploadFile(br.ParentSourceId, br.BomSourceId, br.CADReference);
							if (uploadFile != null)
							{
								uploadFile.fileType = EnumHelper.GetDisplayName(CADReferenceDataType.Web3D);
							}

							return uploadFile;
						})
						.Where(uploadFile => uploadFile != null)
						.ToArray();

					requestBase.requestId = Guid.NewGuid().ToString();
					requestBase.storageType = EStorageType.ForgeSelsaRix;
					requestBase.files = uploadFile3DViews;

					var result = uploaderServiceClient.UploadFiles(requestBase);
					Log.Debug($"ValvoNor.ImportFiles(). {uploadFile3DViews.Length} 3DViews has been send to service. result:'{result}'");
				}

				//local save to file
				if (_configuration.CloudType == ECloudType.NA)
				{
					uploaderServiceClient.Close();
					return true;
				}

				// CAD.Files and CAD Configurations
				requestBase.requestId = Guid.NewGuid().ToString();
				requestBase.storageType = (EStorageType)_configuration.CloudType;

				// Previews were already handled above, so they are left out of the batch for the
				// configured cloud.
				var bomReferencesForFiles = bomReferences.Where(br => br.CADReference.Type != CADReferenceDataType.Preview);

				var uploadFiles = GetRequiredRefFiles(bomReferencesForFiles).ToArray();

				if (uploadFiles.Length > 0)
				{
					requestBase.files = uploadFiles;

					var result = uploaderServiceClient.UploadFiles(requestBase);

					Log.Debug($"ValvoNor.ImportFiles(). {uploadFiles.Length} Files has been send to service. result:'{result}'");
				}

				uploaderServiceClient.Close();
			}
			catch (Exception e)
			{
				Log.Warn(e, "Cannot connect to SelsaRix background service");
				return false;
			}
			finally
			{
				// Ensure that communication object doesn't leak in case of a fault
				if (CommunicationState.Closed != uploaderServiceClient?.State)
				{
					uploaderServiceClient?.Abort();
				}
			}
			return true;
		}

		/// <summary>
		/// Provides the CAD entities to import for the given importer.
		/// </summary>
		/// <param name="importer">importer instance requesting the extraction</param>
		/// <returns>extracted CAD entities</returns>
		public delegate IEnumerable<ICADEntity> EntityExtractorDelegat(Importer importer);
	}
}
