/*
 * Runs a background upload of BOM and catalog JSON files from a per-user configuration folder to a
 * web service, and saves enough state to resume after a restart. SendData writes the
 * configuration, the per-catalog file lists, the chunk schema and the link mapping into an
 * UploaderBackup folder. RunUploaderSession then imports catalogs and BOMs in parallel, links BOMs
 * to catalogs using the ids the imports return, and tracks each item's state in a shared
 * dataStatus.json file. RestoreSession reads the same backup files into a fresh instance and
 * resumes with the saved status instead of a new one. Both entry points run on a pool thread, hold
 * a static lock for setup and upload, and may then poll the Drawing and Thumbnail folders until
 * they are empty before removing the locker file. The static IsCancelled flag is checked between
 * steps and ends any stage early.
 */
using System.Threading.Tasks;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.UploaderWcfServiceLibrary.Session;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelsaRix.InternalLogger;
using SelsaRix.GarmeTia;
using SelsaRix.GarmeTia.Constants;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// Holds one upload session's inputs. Instances built with the full constructor feed SendData,
    /// while the parameterless one is filled from backup files by RestoreSession.
    /// </summary>
    public class MetadataUploader
    {
        /// <summary>
        /// Static, so it is shared by every instance and by both parallel import loops. Nothing in
        /// this class sets it, and once true it stops sessions at their next check.
        /// </summary>
        public static bool IsCancelled = false;
        /// <summary>
        /// Status file under the machine-wide application data folder. SendData empties it at the
        /// start of each session, SaveDataStatus rewrites it after every state change, and a
        /// restored session reads it back.
        /// </summary>
        public static string PathToDataStatus = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"SelsaRix\dataStatus.json");

        /// <summary>
        /// Static, so only one SendData or RestoreSession setup-and-upload phase runs at a time
        /// across all instances. The later monitor phase runs outside it.
        /// </summary>
        private static object sessionLocker = new object();
        /// <summary>
        /// Guards dataStatus while the catalog and BOM loops run side by side, so their state
        /// changes and file writes don't interleave.
        /// </summary>
        private static object internalLocker = new object();

        /// <summary>
        /// Marker file name. Its presence and last access time are how GetPathToConfigurationFolder
        /// picks a configuration folder, and InternalMonitor deletes it when a session ends.
        /// </summary>
        private const string lockerFile = "locker";
        /// <summary>
        /// Subfolder of the configuration folder that holds the resumable session state.
        /// </summary>
        private const string uploaderBackupFolder = "UploaderBackup";
        private const string uploaderConfigFile = "UploaderConfiguration.json";
        private const string chunksSchemaFile = "ChunksSchema.json";
        private const string linkMappingFile = "LinkMapping.json";
        /// <summary>
        /// Both paths are relative to the configuration folder, which is the backup folder's
        /// parent. Every file found here at session start becomes one BOM or catalog entry.
        /// </summary>
        private const string pathBoms = @"Metadata\Boms";
        private const string pathCatalogs = @"Metadata\Catalogs";

        /// <summary>
        /// Not called here; it is handed to CommandManager with each catalog.
        /// </summary>
        public Func<UploadFilesRequest, bool> SendFiles;

        private UploadConfiguration configuration;
        private UploaderChunksSchema uploaderChunksSchema;
        private UploaderLink uploaderLink;
        /// <summary>
        /// Subfolders of the configuration folder whose combined file count decides whether a
        /// session is still in progress.
        /// </summary>
        private readonly List<string> fileFolders = new List<string> { "Drawing", "Thumbnail" };
        /// <summary>
        /// Keyed by catalog file name without the .json extension, which is how the catalog loop
        /// and the clean-up step look entries up.
        /// </summary>
        private Dictionary<string, UploadFile[]> uploadFiles = new Dictionary<string, UploadFile[]>();

        /// <summary>
        /// Leaves configuration, chunk schema and link mapping null; RestoreSession fills them from
        /// the backup folder.
        /// </summary>
        public MetadataUploader()
        {

        }

        /// <summary>
        /// The two dictionaries are wrapped in the objects SendData serializes, so their shapes are
        /// what the backup files contain. Keys in catalogChunksSetup and linkMapping are later
        /// compared with full file paths.
        /// </summary>
        public MetadataUploader(UploadConfiguration configuration, Dictionary<string, UploadFile[]> uploadFiles,
                                        Dictionary<string, List<string>> catalogChunksSetup, Dictionary<string, List<string>> linkMapping)
        {
            this.configuration = configuration;
            this.uploadFiles = uploadFiles;
            uploaderChunksSchema = new UploaderChunksSchema { catalogChunksSetup = catalogChunksSetup };
            uploaderLink = new UploaderLink { linkPairs = linkMapping };
        }

        #region Public methods

        /// <summary>
        /// Resumes an interrupted session on a pool thread and returns at once. Errors are logged,
        /// not thrown.
        /// </summary>
        public void RestoreSession()
        {
            Task.Run(async () =>
            {
                string pathToConfigurationFolder = string.Empty;
                string pathToLocker;
                bool inProgress = true;

                lock (sessionLocker)
                {
                    try
                    {
                        // Passing false restricts the search to folders that still hold a locker
                        // file.
                        pathToConfigurationFolder = GetPathToConfigurationFolder(false);
                        // Empty when no folder was found, which sends the session to the else
                        // branch below.
                        string pathToUploaderFolder = (!string.IsNullOrEmpty(pathToConfigurationFolder) ? Path.Combine(pathToConfigurationFolder, uploaderBackupFolder) : string.Empty);

                        if (!string.IsNullOrEmpty(pathToUploaderFolder))
                        {
                            string pathToUploaderConfig = Path.Combine(pathToUploaderFolder, uploaderConfigFile);

                            if (File.Exists(pathToUploaderConfig))
                            {
                                string configJson = string.Empty;

                                using (FileStream stream = new FileStream(pathToUploaderConfig, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    using (StreamReader sr = new StreamReader(stream))
                                    {
                                        configJson = sr.ReadToEnd();
                                    }
                                }

                                configuration = JSONSerializaer.Deserialize<UploadConfiguration>(configJson);
                                // SendData stores the password as Base64 of its UTF-8 bytes; this
                                // turns it back into the plain text the web service calls use.
                                configuration.selsaRixPassword = Encoding.UTF8.GetString(Convert.FromBase64String(configuration.selsaRixPassword));
                            }


                            string pathToChunksSchema = Path.Combine(pathToUploaderFolder, chunksSchemaFile);
                            if (File.Exists(pathToChunksSchema))
                            {
                                string chunksSchemaJson = string.Empty;

                                using (FileStream stream = new FileStream(pathToChunksSchema, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    using (StreamReader sr = new StreamReader(stream))
                                    {
                                        chunksSchemaJson = sr.ReadToEnd();
                                    }
                                }

                                uploaderChunksSchema = JSONSerializaer.Deserialize<UploaderChunksSchema>(chunksSchemaJson);
                            }


                            string pathToLinkMapping = Path.Combine(pathToUploaderFolder, linkMappingFile);
                            if (File.Exists(pathToLinkMapping))
                            {
                                string mappingJson = string.Empty;

                                using (FileStream stream = new FileStream(pathToLinkMapping, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    using (StreamReader sr = new StreamReader(stream))
                                    {
                                        mappingJson = sr.ReadToEnd();
                                    }
                                }

                                uploaderLink = JSONSerializaer.Deserialize<UploaderLink>(mappingJson);
                            }

                            // Every other file in the backup folder is one catalog's file list
                            // written by SendData, and its name without .json becomes the
                            // uploadFiles key.
                            foreach (var pathToFile in new DirectoryInfo(pathToUploaderFolder).GetFiles()
                                                            .Where(file => !file.FullName.Equals(pathToUploaderConfig) && !file.FullName.Equals(pathToChunksSchema) && !file.FullName.Equals(pathToLinkMapping)).Select(filteredFile => filteredFile.FullName)
                                    )
                            {
                                // Replace drops every .json in the name, so Frame.json gives the
                                // key Frame.
                                string fileName = new FileInfo(pathToFile).Name.Replace(".json", string.Empty);

                                string backupJson = string.Empty;

                                using (FileStream stream = new FileStream(pathToFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    using (StreamReader sr = new StreamReader(stream))
                                    {
                                        backupJson = sr.ReadToEnd();
                                    }
                                }

                                // Add throws if the key is already present, which the catch below
                                // turns into a session that is not resumed.
                                uploadFiles.Add(fileName, JSONSerializaer.Deserialize<UploaderBackup>(backupJson).files.ToArray());
                            }


                            // Checked before any network work, so a cancelled restore leaves the
                            // backup files untouched.
                            if (IsCancelled)
                            {
                                return;
                            }


                            // Counted before deciding, because it is the only signal left when no
                            // backup state was found.
                            int inProgressFiles = new DirectoryInfo(pathToConfigurationFolder).GetDirectories()
                                                    .Where(directory => fileFolders.Contains(directory.Name)).Sum(folder => folder.GetFiles().Length);


                            // Any loaded piece of state is enough to try resuming. If
                            // configuration is still null here, RunUploaderSession uploads nothing
                            // and returns false.
                            if (configuration != null || uploaderChunksSchema != null || uploaderLink != null || uploadFiles.Count > 0)
                            {
                                // false keeps the status saved by the interrupted session instead
                                // of rebuilding it.
                                inProgress = RunUploaderSession(pathToUploaderFolder, pathToUploaderConfig, pathToChunksSchema, pathToLinkMapping, false);
                            }
                            else
                            {
                                // With no backup state, pending Drawing or Thumbnail files alone
                                // keep the session alive, so the monitor still runs.
                                inProgress = inProgressFiles > 0;
                            }
                        }
                        else
                        {
                            // No configuration folder was found, so there is nothing to resume or
                            // monitor.
                            inProgress = false;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "MetadataUploader. MetadataUploader. " + e.Message);
                        inProgress = false;
                    }
                }

                // Runs after the lock is released, so a long wait on the file folders does not
                // block other sessions.
                if (inProgress)
                {
                    pathToLocker = Path.Combine(pathToConfigurationFolder, lockerFile);
                    await InternalMonitor(pathToConfigurationFolder, pathToLocker);
                }
            });
        }

        /// <summary>
        /// Starts a new upload on a pool thread and returns at once. It needs an instance made with
        /// the full constructor, because configuration and the schema and link objects are used
        /// below without null checks.
        /// </summary>
        public void SendData()
        {
            Task.Run(async () =>
                                        {
                                            string pathToConfigurationFolder = string.Empty;
                                            string pathToLocker = string.Empty;
                                            bool inProgress = true;

                                            lock (sessionLocker)
                                            {
                                                // Logging is set up inside the lock, so each session
                                                // initializes it before writing anything.
                                                Log.Init(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SelsaRix", "BackgroundUploader"));

                                                try
                                                {
                                                    // Creates or empties the status file. SaveDataStatus
                                                    // opens it with FileMode.Truncate, which needs the
                                                    // file to exist.
                                                    File.Create(PathToDataStatus).Close();
                                                    // With the default additional search, a folder with
                                                    // no locker but with the most recently accessed
                                                    // settings file is also accepted.
                                                    pathToConfigurationFolder = GetPathToConfigurationFolder();
                                                    if (string.IsNullOrEmpty(pathToConfigurationFolder))
                                                    {
                                                        Log.Warn("MetadataUploader. SendData. Configuration folder was not found.");
                                                        // This return exits the whole task body, so no
                                                        // monitor runs for this session.
                                                        return;
                                                    }
                                                    pathToLocker = Path.Combine(pathToConfigurationFolder, lockerFile);

                                                    // Marks this folder as the active one for
                                                    // GetPathToConfigurationFolder and for a later
                                                    // RestoreSession; InternalMonitor removes it.
                                                    File.Create(pathToLocker).Close();

                                                    string pathToUploaderFolder = Path.Combine(pathToConfigurationFolder, uploaderBackupFolder);

                                                    if (!Directory.Exists(pathToUploaderFolder))
                                                    {
                                                        Directory.CreateDirectory(pathToUploaderFolder);
                                                    }


                                                    string pathToUploaderConfig = Path.Combine(pathToUploaderFolder, uploaderConfigFile);
                                                    // Created first because the write below opens with
                                                    // FileMode.Truncate, which fails on a missing file.
                                                    // The same pattern repeats for each backup file.
                                                    if (!File.Exists(pathToUploaderConfig))
                                                    {
                                                        File.Create(pathToUploaderConfig).Close();
                                                    }

                                                    // Encoded only for the written copy and decoded
                                                    // right after, so the in-memory configuration keeps
                                                    // the plain password for RunUploaderSession.
                                                    configuration.selsaRixPassword = Convert.ToBase64String(Encoding.UTF8.GetBytes(configuration.selsaRixPassword));
                                                    string configJson = JSONSerializaer.Serialize(configuration);
                                                    using (FileStream stream = new FileStream(pathToUploaderConfig, FileMode.Truncate, FileAccess.Write, FileShare.Write))
                                                    {
                                                        using (StreamWriter sw = new StreamWriter(stream))
                                                        {
                                                            sw.Write(configJson);
                                                        }
                                                    }
                                                    configuration.selsaRixPassword = Encoding.UTF8.GetString(Convert.FromBase64String(configuration.selsaRixPassword));


                                                    // Writes one backup file per catalog, named by its
                                                    // uploadFiles key, which RestoreSession reads back
                                                    // under the same key.
                                                    foreach (var uploadFile in uploadFiles)
                                                    {
                                                        string pathToUploaderFile = Path.Combine(pathToUploaderFolder, uploadFile.Key + ".json");
                                                        if (!File.Exists(pathToUploaderFile))
                                                        {
                                                            File.Create(pathToUploaderFile).Close();
                                                        }

                                                        // The file list is stored wrapped in UploaderBackup,
                                                        // the type RestoreSession deserializes.
                                                        string backupJson = JSONSerializaer.Serialize(new UploaderBackup { files = uploadFile.Value.ToList() });
                                                        using (FileStream stream = new FileStream(pathToUploaderFile, FileMode.Truncate, FileAccess.Write, FileShare.Write))
                                                        {
                                                            using (StreamWriter sw = new StreamWriter(stream))
                                                            {
                                                                sw.Write(backupJson);
                                                            }
                                                        }
                                                    }


                                                    string pathToChunksSchema = Path.Combine(pathToUploaderFolder, chunksSchemaFile);
                                                    // Written only when there is something to save; an
                                                    // empty schema writes nothing. The link mapping
                                                    // below follows the same rule.
                                                    if (uploaderChunksSchema.catalogChunksSetup.Count > 0)
                                                    {
                                                        if (!File.Exists(pathToChunksSchema))
                                                        {
                                                            File.Create(pathToChunksSchema).Close();
                                                        }

                                                        string chunksSchemaJson = JSONSerializaer.Serialize(uploaderChunksSchema);
                                                        using (FileStream stream = new FileStream(pathToChunksSchema, FileMode.Truncate, FileAccess.Write, FileShare.Write))
                                                        {
                                                            using (StreamWriter sw = new StreamWriter(stream))
                                                            {
                                                                sw.Write(chunksSchemaJson);
                                                            }
                                                        }
                                                    }


                                                    string pathToLinkMapping = Path.Combine(pathToUploaderFolder, linkMappingFile);
                                                    if (uploaderLink.linkPairs.Count > 0)
                                                    {
                                                        if (!File.Exists(pathToLinkMapping))
                                                        {
                                                            File.Create(pathToLinkMapping).Close();
                                                        }

                                                        string mappingJson = JSONSerializaer.Serialize(uploaderLink);
                                                        using (FileStream stream = new FileStream(pathToLinkMapping, FileMode.Truncate, FileAccess.Write, FileShare.Write))
                                                        {
                                                            using (StreamWriter sw = new StreamWriter(stream))
                                                            {
                                                                sw.Write(mappingJson);
                                                            }
                                                        }
                                                    }



                                                    // Cancelling here leaves the backup written, so
                                                    // RestoreSession can pick the session up later.
                                                    if (IsCancelled)
                                                    {
                                                        return;
                                                    }


                                                    // The default updateDataStatus builds a new status
                                                    // from the files now on disk.
                                                    inProgress = RunUploaderSession(pathToUploaderFolder, pathToUploaderConfig, pathToChunksSchema, pathToLinkMapping);
                                                }
                                                catch (Exception e)
                                                {
                                                    Log.Error(e, "MetadataUploader. SendData. " + e.Message);
                                                    inProgress = false;
                                                }
                                            }

                                            // Monitoring starts only when RunUploaderSession
                                            // returned true and no exception was raised.
                                            if (inProgress)
                                            {
                                                await InternalMonitor(pathToConfigurationFolder, pathToLocker);
                                            }
                                        });
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Finds the configuration folder of the active session. It goes from the parent of the
        /// common application data folder to a Users folder and takes the first user whose
        /// AppData\Roaming\SelsaRix folder exists. Among that folder's subfolders it picks the one
        /// whose locker file was accessed most recently. Any failure, including no user having that
        /// folder, ends in the catch and yields an empty string.
        /// </summary>
        private string GetPathToConfigurationFolder(bool additionalSearch = true)
        {
            try
            {
                // For example, when common application data is C:\ProgramData, the parent is C:\
                // and the folder searched is C:\Users.
                var usersDirectory = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)).Parent;
                var existingUser = usersDirectory.GetDirectories().Where(directory => directory.Name.Equals("Users")).FirstOrDefault();

                if (existingUser == null)
                {
                    return String.Empty;
                }

                var existingUsers = existingUser.GetDirectories().Where(user => new DirectoryInfo(Path.Combine(user.FullName, @"AppData\Roaming\SelsaRix"))
                                                                                                    .Exists).ToArray();

                var directoryInfo = new DirectoryInfo(Path.Combine(existingUsers.FirstOrDefault().FullName, @"AppData\Roaming\SelsaRix"));
                var cadConfigurations = directoryInfo.GetDirectories();
                // These queries are lazy; the subfolders are scanned only when FirstOrDefault runs
                // below.
                var configurationsWithLocker = cadConfigurations
                                                                .Where(cadConfiguration => cadConfiguration.GetFiles()
                                                                .Any(file => file.Name.Equals(lockerFile)));
                var orderedLocker = configurationsWithLocker
                                            .Select(filteredCadConfiguration => filteredCadConfiguration
                                                                                        .GetFiles()
                                                                                        .FirstOrDefault(file => file.Name.Equals(lockerFile)))
                                            .OrderByDescending(file => file.LastAccessTime);

                // Null when no subfolder has a locker file.
                string pathToConfigurationLocker = orderedLocker.FirstOrDefault()?.Directory.FullName;

                // Fallback used by SendData: the subfolder whose SelsaRixSettings.xml was accessed
                // most recently. If none has one, FirstOrDefault gives null, and the catch returns
                // an empty string.
                if (additionalSearch && string.IsNullOrEmpty(pathToConfigurationLocker))
                {
                    pathToConfigurationLocker = cadConfigurations
                                                        .Select(cadConfiguration => cadConfiguration.GetFiles()
                                                                    .FirstOrDefault(file => file.Name.Equals("SelsaRixSettings.xml")))
                                                        .Where(file => file != null)
                                                        .OrderByDescending(file => file.LastAccessTime)
                                                        .FirstOrDefault().Directory.FullName;
                }

                return pathToConfigurationLocker;
            }
            catch
            {
                return String.Empty;
            }
        }


        /// <summary>
        /// Runs the upload for one session. It returns true only when every BOM, catalog and
        /// per-catalog backup file is gone, after deleting the config, chunk schema and link files.
        /// Catalogs and BOMs import in parallel, then BOMs are linked to catalogs using the ids the
        /// imports stored on their status entries. Any exception is logged and returns false.
        /// </summary>
        private bool RunUploaderSession(string pathToUploaderFolder, string pathToUploaderConfig, string pathToChunksSchema,
                                            string pathToLinkFile, bool updateDataStatus = true)
        {
            try
            {
                UploadDataStatus dataStatus;

                // Both folders sit beside the backup folder inside the configuration folder. Names
                // are full paths, which is the form that status entries and link keys use.
                IEnumerable<string> boms = new DirectoryInfo(Path.Combine(new DirectoryInfo(pathToUploaderFolder).Parent.FullName, pathBoms)).GetFiles()
                                                    .Select(fileInfo => fileInfo.FullName);
                // Chunk files are sent together with their main catalog in ImportData, so they are
                // removed from the catalog list. For example, with a schema of {Catalogs\A.json:
                // [Catalogs\A_1.json, Catalogs\A_2.json]}, only A.json and the unrelated catalogs
                // are imported as separate items.
                List<string> chunkFiles = uploaderChunksSchema?.catalogChunksSetup.SelectMany(catalog => catalog.Value).ToList() ?? new List<string>();
                IEnumerable<string> catalogs = new DirectoryInfo(Path.Combine(new DirectoryInfo(pathToUploaderFolder).Parent.FullName, pathCatalogs)).GetFiles()
                                                        .Select(fileInfo => fileInfo.FullName).Where(file => !chunkFiles.Contains(file));

                // A new session records every file as New; a restored one keeps the saved states.
                if (updateDataStatus)
                {
                    dataStatus = new UploadDataStatus
                    {
                        selsaRixUrl = configuration.selsaRixUrl,
                        bomType = configuration.bomType,
                        data = new List<UploadDataInfo>()
                    };

                    // Saves right away, so the status file lists every item before any upload
                    // starts.
                    InitializeDataStatus(boms, catalogs, dataStatus);
                }
                else
                {
                    string dataStatusJson = String.Empty;

                    // ReadWrite sharing matches SaveDataStatus, so other readers of the status
                    // file are not blocked.
                    using (FileStream stream = new FileStream(PathToDataStatus, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            dataStatusJson = sr.ReadToEnd();
                        }
                    }

                    dataStatus = JSONSerializaer.Deserialize<UploadDataStatus>(dataStatusJson);

                    // If the saved status can't be read back into an object, the session falls
                    // back to a fresh status built from the files on disk.
                    if (dataStatus == null)
                    {
                        dataStatus = new UploadDataStatus
                        {
                            selsaRixUrl = configuration.selsaRixUrl,
                            bomType = configuration.bomType,
                            data = new List<UploadDataInfo>()
                        };


                        InitializeDataStatus(boms, catalogs, dataStatus);
                    }
                }


                // Cancelling here, before any service call, leaves the status file as just
                // written.
                if (IsCancelled)
                {
                    return false;
                }


                // Without a configuration there is no service to call, so the session ends with
                // false.
                if (configuration != null)
                {
                    var api = new SelsaRixWebService(configuration.selsaRixLogin, configuration.selsaRixPassword, configuration.selsaRixUrl);


                    // check if token exists and try to login into SelsaRix
                    api.GetToken(false);

                    // Autorize is called only when the token fetched above is not valid, so an
                    // existing valid token is reused.
                    if (!api.IsTokenValid())
                    {
                        api.Autorize(configuration.selsaRixLogin, configuration.selsaRixPassword, configuration.selsaRixUrl);
                    }


                    /* catalog import */

                    Parallel.Invoke(

                        () =>
                        {
                            // The catalog and BOM loops run at the same time and share dataStatus,
                            // so each step that changes it takes internalLocker.
                            foreach (string pathToCatalog in catalogs)
                                                {
                                                    // Checked per item. Returning ends only this loop,
                                                    // and Parallel.Invoke still waits for the other one.
                                                    if (IsCancelled)
                                                    {
                                                        return;
                                                    }


                                                    UploadDataInfo catalog;

                                                    lock (internalLocker)
                                                    {
                                                        // Entries are matched by full path and type; in a
                                                        // fresh status every listed catalog has one.
                                                        catalog = dataStatus.data.FirstOrDefault(c =>
                                                            c.name.Equals(pathToCatalog) && c.type == DataType.Catalog);

                                                        // Marked InProgress and saved before the upload, so
                                                        // the status file shows the item while it is being
                                                        // sent.
                                                        catalog.state = DataStatus.InProgress;
                                                        catalog.dateAdded = DateTime.Now.Ticks;

                                                        SaveDataStatus(dataStatus);
                                                    }


                                                    var fileName = new FileInfo(pathToCatalog).Name.Replace(".json", String.Empty);
                                                    // Catalogs without a file list are sent with an
                                                    // empty array.
                                                    UploadFile[] uploadFilesPerCatalog = uploadFiles.ContainsKey(fileName) ? uploadFiles[fileName] : new UploadFile[] { };


                                                    // ImportCatalog is passed as the import step. It
                                                    // sets the entry's state and id, which the save
                                                    // after the run records.
                                                    CommandManager.AddInvoker(configuration, api, pathToCatalog, pathToUploaderFolder,
                                                        catalog, uploadFilesPerCatalog, ImportCatalog, SendFiles).RunCommand();
                                                    // Removed right after the run, under the same path
                                                    // it was added with.
                                                    CommandManager.RemoveInvoker(pathToCatalog);


                                                    lock (internalLocker)
                                                    {
                                                        SaveDataStatus(dataStatus);
                                                    }
                                                }
                        },

                        /* bom import */

                        () =>
                        {
                            foreach (string pathToBom in boms)
                            {
                                if (IsCancelled)
                                {
                                    return;
                                }


                                UploadDataInfo bom;

                                lock (internalLocker)
                                {
                                    // Same pattern as the catalog loop, with ImportBom as the
                                    // import step and no file list.
                                    bom = dataStatus.data.FirstOrDefault(b => b.name.Equals(pathToBom) && b.type == DataType.BOM);
                                    bom.state = DataStatus.InProgress;
                                    bom.dateAdded = DateTime.Now.Ticks;

                                    SaveDataStatus(dataStatus);
                                }

                                CommandManager.AddInvoker(api, pathToBom, bom, ImportBom).RunCommand();
                                CommandManager.RemoveInvoker(pathToBom);

                                lock (internalLocker)
                                {
                                    SaveDataStatus(dataStatus);
                                }
                            }
                        }
                        );


                    // Checked after both loops end, since each loop only stops itself.
                    if (IsCancelled)
                    {
                        return false;
                    }


                    // Runs after Parallel.Invoke returns, so only this thread touches dataStatus,
                    // and saves here need no lock.
                    foreach (var bom in uploaderLink?.linkPairs ?? new Dictionary<string, List<string>>())
                    {
                        UploadDataInfo bomData = dataStatus.data.FirstOrDefault(b => b.name.Equals(bom.Key) && b.type == DataType.BOM);
                        bool bomDataChanged = false;

                        foreach (var catalog in bom.Value)
                        {
                            UploadDataInfo catalogData = dataStatus.data.FirstOrDefault(c => c.name.Equals(catalog) && c.type == DataType.Catalog);

                            // Ids are set by ImportData only on a successful import, so a failed
                            // or skipped item is never linked.
                            string bomId = bomData.id;
                            string catalogId = catalogData.id;

                            if (string.IsNullOrEmpty(bomId) || string.IsNullOrEmpty(catalogId))
                            {
                                Log.Warn("MetadataUploader. RunUploaderSession. bomId or catalogId is empty.");
                                continue;
                            }


                            if (!LinkBomToCatalog(api, bomId, catalogId))
                            {
                                Log.Warn($"MetadataUploader. RunUploaderSession. Linking BOM to Catalog failed. bomId:'{bomId}' catalogId:'{catalogId}'");
                                continue;
                            }


                            // Each linked catalog is saved at once, so a later failure keeps
                            // earlier links recorded.
                            catalogData.state = DataStatus.Linked;
                            catalogData.dateAdded = DateTime.Now.Ticks;

                            SaveDataStatus(dataStatus);

                            bomDataChanged = true;
                        }


                        // A BOM is marked Linked when at least one of its catalogs was linked.
                        if (bomDataChanged)
                        {
                            bomData.state = DataStatus.Linked;
                            bomData.dateAdded = DateTime.Now.Ticks;

                            SaveDataStatus(dataStatus);
                        }
                    }


                    /* clean files */

                    IEnumerable<FileInfo> catalogFolderFiles = new DirectoryInfo(pathToUploaderFolder).GetFiles()
                                                                        .Where(file => !file.FullName.Equals(pathToUploaderConfig) && !file.FullName.Equals(pathToChunksSchema) && !file.FullName.Equals(pathToLinkFile));
                    // Remaining files in the backup folder, other than the three session files,
                    // are per-catalog file lists. A list is skipped while some catalog entry with
                    // the same name still has its source file on disk. Otherwise RunQuickInvoker
                    // gets the list along with that catalog's entry.
                    IEnumerable<UploadDataInfo> datastatusAddedCatalogs = dataStatus.data.Where(d => (d.type == DataType.Catalog && File.Exists(d.name)));

                    foreach (FileInfo catalogFolderFile in catalogFolderFiles)
                    {
                        var catalogName = catalogFolderFile.Name.Replace(".json", string.Empty);

                        // For example, a backup file Frame.json is skipped while a catalog entry
                        // for Catalogs\Frame.json still exists on disk.
                        if (datastatusAddedCatalogs.Any(existingCatalog => new FileInfo(existingCatalog.name).Name.Replace(".json", string.Empty).Equals(catalogName))) continue;


                        // Null when the status has no catalog of that name.
                        UploadDataInfo catalog = dataStatus.data.FirstOrDefault(d => new FileInfo(d.name).Name.Replace(".json", string.Empty).Equals(catalogName) && d.type == DataType.Catalog);
                        UploadFile[] uploadFilesPerCatalog = uploadFiles.ContainsKey(catalogName) ? uploadFiles[catalogName] : new UploadFile[] { };


                        // Runs on this thread, one list at a time, after the imports and links are
                        // done.
                        CommandManager.RunQuickInvoker(configuration, api, pathToUploaderFolder, catalog, uploadFilesPerCatalog, SendFiles);
                    }


                    IEnumerable<FileInfo> mainFolderFiles = new DirectoryInfo(pathToUploaderFolder).GetFiles()
                                                                    .Where(file => !file.FullName.Equals(pathToUploaderConfig) && !file.FullName.Equals(pathToChunksSchema) && !file.FullName.Equals(pathToLinkFile));
                    // Recounted after the clean-up. Anything still in the backup, BOM or catalog
                    // folders means the session is not complete, and its backup is kept for a
                    // later run.
                    FileInfo[] bomFolders = new DirectoryInfo(Path.Combine(new DirectoryInfo(pathToUploaderFolder).Parent.FullName, pathBoms)).GetFiles();
                    FileInfo[] catalogFolders = new DirectoryInfo(Path.Combine(new DirectoryInfo(pathToUploaderFolder).Parent.FullName, pathCatalogs)).GetFiles();

                    if (mainFolderFiles.Any() || bomFolders.Any() || catalogFolders.Any())
                    {
                        return false;
                    }

                    // Only a complete session removes its backup files; the per-catalog lists are
                    // already gone, as checked above.
                    if (File.Exists(pathToChunksSchema))
                    {
                        File.Delete(pathToChunksSchema);
                    }

                    if (File.Exists(pathToLinkFile))
                    {
                        File.Delete(pathToLinkFile);
                    }

                    if (File.Exists(pathToUploaderConfig))
                    {
                        File.Delete(pathToUploaderConfig);
                    }


                    // The caller treats true as the cue to start InternalMonitor.
                    return true;
                }


                return false;
            }
            catch (Exception e)
            {
                Log.Error(e, "MetadataUploader. RunUploaderSession. " + e.Message);
                return false;
            }
        }


        /// <summary>
        /// Polls every three seconds until the Drawing and Thumbnail subfolders hold no files, then
        /// waits two more seconds and deletes the locker file. folders is a lazy query, so each Sum
        /// rescans the configuration folder and sees subfolders created after the call. A cancel
        /// returns at once and leaves the locker file in place.
        /// </summary>
        private async Task InternalMonitor(string pathToConfigurationFolder, string pathToLocker)
        {
            var folders =
                        new DirectoryInfo(pathToConfigurationFolder).GetDirectories().Where(directory => fileFolders.Contains(directory.Name));
            bool inProgress = folders.Sum(folder => folder.GetFiles().Length) > 0;

            while (inProgress)
            {
                if (IsCancelled)
                {
                    return;
                }

                // The count is taken before the delay, so the loop ends one delay after the
                // folders become empty.
                inProgress = folders.Sum(folder => folder.GetFiles().Length) > 0;

                await Task.Delay(3000);
            }


            // The locker is removed only if it is still present, and only after the extra wait.
            if (File.Exists(pathToLocker))
            {
                await Task.Delay(2000);
                File.Delete(pathToLocker);
            }
        }

        /// <summary>
        /// Adds one New entry per BOM and then one per catalog, each named by full path, and saves
        /// once at the end.
        /// </summary>
        private void InitializeDataStatus(IEnumerable<string> boms, IEnumerable<string> catalogs, UploadDataStatus dataStatus)
        {
            foreach (var bom in boms)
            {
                dataStatus.data.Add(new UploadDataInfo
                {
                    name = bom,
                    type = DataType.BOM,
                    state = DataStatus.New,
                    dateAdded = DateTime.Now.Ticks
                });
            }

            foreach (var catalog in catalogs)
            {
                dataStatus.data.Add(new UploadDataInfo
                {
                    name = catalog,
                    type = DataType.Catalog,
                    state = DataStatus.New,
                    dateAdded = DateTime.Now.Ticks
                });
            }

            SaveDataStatus(dataStatus);
        }

        /// <summary>
        /// Rewrites the whole status file. FileMode.Truncate needs the file to exist, which
        /// SendData's File.Create ensures. Callers in the parallel loops hold internalLocker.
        /// </summary>
        private void SaveDataStatus(UploadDataStatus dataStatus)
        {
            string dataStatusJson = JSONSerializaer.Serialize(dataStatus);

            using (FileStream stream = new FileStream(PathToDataStatus, FileMode.Truncate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (StreamWriter sw = new StreamWriter(stream))
                {
                    sw.Write(dataStatusJson);
                }
            }
        }


        /// <summary>
        /// Passed to CommandManager for BOMs; ImportCatalog is the catalog counterpart.
        /// </summary>
        private List<SelsaRixDocument> ImportBom(SelsaRixWebService api, string pathToBom, UploadDataInfo bom)
        {
            return ImportData(api, pathToBom, bom, isBom: true);
        }

        private List<SelsaRixDocument> ImportCatalog(SelsaRixWebService api, string pathToPackage, UploadDataInfo catalog)
        {
            return ImportData(api, pathToPackage, catalog, isBom: false);
        }

        /// <summary>
        /// Sends one BOM or catalog file and records the outcome on its status entry. On success
        /// the entry becomes Created with the service id; it becomes Failed when nothing was
        /// imported or an APIException is raised. Returns the imported documents, or null on
        /// cancel, an empty path or an APIException. Other exceptions are not caught here.
        /// </summary>
        private List<SelsaRixDocument> ImportData(SelsaRixWebService api, string pathToSource, UploadDataInfo source, bool isBom)
        {
            if (IsCancelled || string.IsNullOrEmpty(pathToSource))
            {
                return null;
            }


            Log.Trace("MetadataUploader. ImportData(). Start.");

            // Every import call sends the configured BOM type as its query.
            var query = $"bomType={configuration.bomType}";

            try
            {
                List<SelsaRixDocument> importedList = null;


                string json = String.Empty;
                
                using (FileStream stream = new FileStream(pathToSource, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        json = sr.ReadToEnd();
                    }
                }


                if (isBom)
                {
                    // Maps name to id with the first occurrence winning, so a repeated name in the
                    // response keeps its first id.
                    Dictionary<string, string> bomIds = new Dictionary<string, string>();

                    importedList = api.ImportBOM(json, query);
                    importedList?.ForEach(importedBom =>
                    {
                        if (!bomIds.ContainsKey(importedBom.Name))
                        {
                            bomIds.Add(importedBom.Name, importedBom.Id);
                        }
                    });

                    // The ?. makes a null response count as nothing imported.
                    if (importedList?.Count > 0)
                    {
                        Log.Debug("MetadataUploader. ImportData(). BOM Import Finished. JSON was send");

                        source.state = DataStatus.Created;
                        source.dateAdded = DateTime.Now.Ticks;
                        // The id is found by the source file name without .json, so the service
                        // must return a document named like the file; for Boms\Frame.json the key
                        // is Frame. A missing name throws KeyNotFoundException, which is not
                        // caught here.
                        source.id = bomIds[new FileInfo(source.name).Name.Replace(".json", String.Empty)];
                    }
                }
                else
                {
                    Dictionary<string, string> catalogIds = new Dictionary<string, string>();

                    // Chunked path. The schema key is the catalog's full path, as built from the
                    // Catalogs folder listing.
                    if (uploaderChunksSchema != null && uploaderChunksSchema.catalogChunksSetup.Count > 0 && uploaderChunksSchema.catalogChunksSetup.ContainsKey(pathToSource))
                    {
                        // The main catalog JSON goes first, then each chunk in schema order.
                        List<string> catalogJsonPackages = new List<string>
                        {
                            json
                        };


                        foreach (var pathToChunk in uploaderChunksSchema.catalogChunksSetup[pathToSource])
                        {
                            using (FileStream stream = new FileStream(pathToChunk, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                using (StreamReader sr = new StreamReader(stream))
                                {
                                    catalogJsonPackages.Add(sr.ReadToEnd());
                                }
                            }
                        }


                        List<SelsaRixDocument> importedCatalogs = new List<SelsaRixDocument>();
                        foreach (var catalogJsonPackage in catalogJsonPackages)
                        {
                            // Results accumulate across packages, so importedCatalogs holds every
                            // document returned so far.
                            importedCatalogs.AddRange(api.ImportPartCatalog(catalogJsonPackage, query));

                            if (importedCatalogs.Count > 0)
                            {
                                // When every name so far is already recorded, there is nothing new
                                // to add. Otherwise new names are added, and existing ones keep
                                // their first id.
                                if (importedCatalogs.All(importedCatalog => catalogIds.ContainsKey(importedCatalog.Name)))
                                {
                                    continue;
                                }
                            }

                            importedCatalogs.ForEach(importedCatalog =>
                            {
                                if (!catalogIds.ContainsKey(importedCatalog.Name))
                                {
                                    catalogIds.Add(importedCatalog.Name, importedCatalog.Id);
                                }
                            });
                        }


                        if (importedCatalogs.Count > 0)
                        {
                            importedList = new List<SelsaRixDocument>();
                            // Duplicates across packages collapse to the first document per name.
                            importedCatalogs.GroupBy(importedCatalog => importedCatalog.Name).ToList()
                                                .ForEach(group => importedList.Add(group.FirstOrDefault()));

                            // Chunk files are deleted only after at least one document came back;
                            // on failure they stay for a later run.
                            foreach (var pathToChunk in uploaderChunksSchema.catalogChunksSetup[pathToSource])
                            {
                                File.Delete(pathToChunk);
                            }

                            Log.Debug("MetadataUploader. ImportData(). PartCatalog import Finished. JSON was send");

                            source.state = DataStatus.Created;
                            source.dateAdded = DateTime.Now.Ticks;
                            // Same name lookup as for BOMs: the main catalog's file name must be
                            // among the returned documents.
                            source.id = catalogIds[new FileInfo(source.name).Name.Replace(".json", String.Empty)];
                        }
                    }
                    else
                    {
                        // Unchunked catalog: one call, with the same name-to-id rule as BOMs.
                        importedList = api.ImportPartCatalog(json, query);
                        importedList?.ForEach(importedCatalog =>
                        {
                            if (!catalogIds.ContainsKey(importedCatalog.Name))
                            {
                                catalogIds.Add(importedCatalog.Name, importedCatalog.Id);
                            }
                        });

                        if (importedList?.Count > 0)
                        {
                            Log.Debug("MetadataUploader. ImportData(). PartCatalog import Finished. JSON was send");

                            source.state = DataStatus.Created;
                            source.dateAdded = DateTime.Now.Ticks;
                            source.id = catalogIds[new FileInfo(source.name).Name.Replace(".json", String.Empty)];
                        }
                    }
                }


                // Covers every path that returned nothing, including the chunked one where
                // importedList stays null.
                if (importedList == null || importedList.Count == 0)
                {
                    Log.Warn($"MetadataUploader. ImportData(). {new FileInfo(source.name).Name.Replace(".json", String.Empty)} import wasn't finished successfully.");
                    source.state = DataStatus.Failed;
                    source.dateAdded = DateTime.Now.Ticks;
                }

                return importedList;
            }
            catch (APIException e)
            {
                // Only service errors are absorbed here. The entry is marked Failed, and null
                // tells the caller nothing was imported.
                Log.Debug(e, "MetadataUploader. ImportData(). APIException has been catch.");
                source.state = DataStatus.Failed;
                source.dateAdded = DateTime.Now.Ticks;
                return null;
            }
        }


        /// <summary>
        /// Returns the service's link result, or false on an APIException. On false,
        /// RunUploaderSession logs and skips the pair.
        /// </summary>
        private bool LinkBomToCatalog(SelsaRixWebService api, string bomId, string catalogId)
        {
            Log.Trace("MetadataUploader. LinkBomToCatalog(). Start.");

            try
            {
                bool linked = api.LinkBomToCatalog(bomId, catalogId);

                if (linked)
                {
                    Log.Debug("MetadataUploader. LinkBomToCatalog(). BOM Document was successfully linked to Inventory.");
                }
                else
                {
                    Log.Debug("MetadataUploader. LinkBomToCatalog(). BOM Document was not linked to Inventory.");
                }

                return linked;
            }
            catch (APIException e)
            {
                Log.Warn(e, "MetadataUploader. LinkBomToCatalog(). APIException has been catch.");
                return false;
            }
        }

        #endregion
    }
}
