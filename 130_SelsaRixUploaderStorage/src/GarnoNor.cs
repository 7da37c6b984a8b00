/*
 * Implements IStorage for five cloud targets: A360, Box, Dropbox, Forge OSS and Google Drive. Each
 * one uploads the local file named by IStorageFile.FilePath and reports where it went, through the
 * return value and, for some classes, through the file's StorageId and StorageLink. Callers build
 * a storage from a token or credentials, call Upload per file, then SetReferences over the batch,
 * and Share when a link is needed; the Forge class depends on that order because SetReferences
 * reads the ids Upload stored. The A360, Box and Google Drive classes place files under a
 * "SelsaRix" project or folder plus a per-project folder, and keep found folders in a
 * QueueDictionary so later uploads skip the lookup. Box and Dropbox switch to chunked upload
 * sessions above a size threshold, while A360 and Google Drive read the whole file into memory for
 * one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Concurrent;

using System.Security.Cryptography;
using RestSharp;
using RestSharp.Authenticators;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Files;
using Dropbox.Api.Sharing;
using SelsaRix.GarmeTia;
using SelsaRix.InternalLogger;
namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// Uploads into a folder named after the project inside the A360 project called "SelsaRix",
    /// found by searching the user's hubs, and builds a web link from the decoded project id; the
    /// project and folders are cached per instance, so repeated uploads skip those lookups.
    /// </summary>
    public class A360Storage : IStorage
    {
        /// <summary>
        /// Placeholders in braces are filled by StringBuilder.Replace in Upload; {base64FileId}
        /// receives the encoded item id and, for an existing file, a ?version= suffix.
        /// </summary>
        private const string URL_TEMPLATE = @"https://myhub.autodesk360.com/{httpHubId}/g/projects/{httpProjectId}/data/{base64FolderId}/{base64FileId}";

        /// <summary>
        /// Folders found or created by GetFolder, keyed by "&lt;rootFolderId&gt;_&lt;folder
        /// name&gt;"; constructed with 10 as its argument.
        /// </summary>
        private QueueDictionary<String, A360.A360Item> _itemHash = new QueueDictionary<String, A360.A360Item>(10);
        /// <summary>
        /// Project located by GetSelsaRixProject; null until the first successful lookup, then
        /// returned on every later call.
        /// </summary>
        private A360.A360Project _projectHash;
        private readonly A360.A360API _api;
        #region IStorage methods
        /// <summary>
        /// Type of current storage - A360
        /// </summary>
        public EStorageType Type { get { return EStorageType.A360; } }
        /// <summary>
        /// A360 Storage constructor
        /// </summary>
        public A360Storage(CloudConfiguration config)
        {
            // Only the access token from the configuration is used; no request is made until
            // Upload.
            _api = new A360.A360API(config.access_token);
        }
        public void Dispose() { }
        /// <summary>
        /// Return web link to file.
        /// </summary>
        public string Share(IStorageFile sFile)
        {
            // Returns the link that Upload stored on the file; for a file not uploaded through
            // this instance it is whatever StorageLink already holds.
            return sFile.StorageLink;
        }
        /// <summary>
        /// Upload file into A360
        /// </summary>
        public String Upload(IStorageFile sFile, String projectName)
        {
            String filePath = sFile.FilePath;
            A360.A360Project project = GetSelsaRixProject();

            // If the project carries no root folder data, rootFolderId is null, and GetFolder then
            // builds its cache key with an empty prefix.
            String rootFolderId = project.Relationships?.RootFolder?.Data?.Id;
            A360.A360Item folder = GetFolder(project.Id, rootFolderId, projectName);

            Log.Debug("A360Storage.Upload(). SelsaRix project has been received. hubName:'{0}'. hubId:'{1}'. rootFolderId:'{2}'. filePath:'{3}'.",
                project.Attributes?.Name,
                project.Id,
                rootFolderId,
                filePath
                );

            //Detect file name
            String name = System.IO.Path.GetFileName(filePath);

            // cehck current file versions from the server
            A360.A360Item lastItem = _api.GetContent( project.Id, folder.Id, "items:autodesk.core:File", name)
                .FirstOrDefault();

            //Get or create storage
            A360.A360Item storage = _api.CreateFileStorage(project.Id, folder.Id, name);

            //Upload file parts
            using (FileStream fs = System.IO.File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (BinaryReader br = new BinaryReader(fs))
            {
                // The whole file goes into one array, so memory use grows with file size;
                // FileShare.ReadWrite lets a file that is still open for writing elsewhere be
                // read.
                byte[] bytes = br.ReadBytes((Int32)fs.Length);
                // The bytes go into the storage object created above; the item or version that
                // points at it is made only afterwards, below.
                _api.UploadFile(storage.Id, bytes);
            }

            string fileUrn; // id for storage link

            // lastItem was fetched before the upload, so its presence decides between creating the
            // first version and adding a version to the existing item.
            if (lastItem == null)
            {
                // create new version of file
                lastItem = _api.CreateNewFileVersion(storage.Id, project.Id, folder.Id, name);
                // For a new file the link uses the item id itself, with no version query.
                fileUrn = Utils.Base64Encode(lastItem.Id);
            }
            else
            {
                // update version to already existent file
                A360.A360Item dst = _api.UpdateFileVersion(storage.Id, project.Id, lastItem.Id, name);
                // get id of last version
                fileUrn = Utils.Base64Encode(dst.Relationships.Item.Data.Id);
                // add version to the link
                fileUrn += String.Format("?version={0}", dst.Attributes.VersionNumber);
            }


            // file id
            String projectId = project.Id.Substring(2);
            // The project id lost its first two characters on the line above (a shorter id throws
            // ArgumentOutOfRangeException); the rest is decoded so the regex below can pull out
            // the hub and project parts.
            projectId = Utils.Base64Decode(projectId);
            Log.Debug("A360Storage.Upload() Project Id decoded. id:'{0}'. result:'{1}'", project.Id, projectId);
            //Local variables
            Regex rx = new Regex((@":(.*)#(.*)$"), RegexOptions.IgnoreCase);

            // The pattern takes the text after the first colon up to the last '#' as the hub id
            // and the rest as the project id; for a decoded value "a:b:c#d", group 1 is "b:c" and
            // group 2 is "d".
            MatchCollection hubMatches = rx.Matches(projectId);

            // This check comes after the file and its version are stored; a failure here leaves
            // them in place and reports through APIException.
            if (hubMatches.Count == 0)
            {
                Log.Error("A360Storage.Upload() Incorrect projectId:'{0}'", projectId);
                throw new APIException("Incorrect projectId: '{0}'", projectId);
            }

            string httpHubId;
            string httpProjecctId;
            string base64FolderId;

            // Only the first match is read; because the pattern runs to the end of the string,
            // there is at most one.
            httpHubId = hubMatches[0].Groups[1].Value;
            httpProjecctId = hubMatches[0].Groups[2].Value;
            // The folder id is encoded like the file id before both go into the URL path.
            base64FolderId = Utils.Base64Encode(folder.Id);

            // With hub "b:c" and project "d", the result ends in "b:c/g/projects/d/data/<encoded
            // folder>/<fileUrn>".
            string link = new System.Text.StringBuilder(URL_TEMPLATE)
                .Replace(@"{httpHubId}", httpHubId)
                .Replace(@"{httpProjectId}", httpProjecctId)
                .Replace(@"{base64FolderId}", base64FolderId)
                .Replace(@"{base64FileId}", fileUrn)
                .ToString();


            // StorageId holds the same four segments as the link path, joined by '/', without the
            // host or the fixed "g/projects" and "data" parts.
            sFile.StorageId = String.Format(httpHubId + "/" + httpProjecctId + "/" + base64FolderId + "/" + fileUrn);
            sFile.StorageLink = link;
            Log.Debug("A360Storage.Upload() Link created. file:'{0}'. url:'{1}'", name, link);

            return link;
        }

        /// <summary>
        /// No cross-file references are kept for A360; the call does nothing.
        /// </summary>
        public void SetReferences(IEnumerable<IStorageFile> references)
        {

        }
        #endregion




        //###################################################################
        private A360.A360Project GetSelsaRixProject()
        {
            // Returns the cached project when one is set; otherwise it lists the hubs, asks each
            // for a project named exactly "SelsaRix", and caches the first one found.
            if (_projectHash != null)
            {
                Log.Trace("A360Storage.GetSelsaRixProject(). Project has been found in hash. id:'{0}'. name:'{1}'", _projectHash.Id, _projectHash.Attributes.Name);

                return _projectHash;
            }

            //Get list of hubs for user
            List<A360.A360Hub> hubs = _api.GetHubs();
            // Both a null and an empty hub list end the upload here with APIException.
            if (hubs == null || hubs.Count == 0)
            {
                throw new APIException("No hubs defined");
            }
            Log.Debug("A360Storage.GetSelsaRixProject(). Hubs has been received. count:'{0}'.", hubs.Count);
            //Change list to put personal hub first
            A360.A360Hub personalHub = hubs.FirstOrDefault(h => "hubs:autodesk.a360:PersonalHub".Equals(h?.Attributes?.Extension?.Type));
            // The personal hub is moved to the front so that, when several hubs hold a "SelsaRix"
            // project, the personal one is chosen.
            if (personalHub != null)
            {
                hubs.Remove(personalHub);
                hubs.Insert(0, personalHub);
            }

            A360.A360Project project = null;
            //Find SelsaRix folder
            foreach (A360.A360Hub hub in hubs)
            {
                // GetProjects receives the name as a filter, yet the result is still checked for
                // an exact match, so only a project called precisely "SelsaRix" is accepted.
                project = _api.GetProjects(hub.Id, "SelsaRix")
                    .FirstOrDefault(p => "SelsaRix".Equals(p?.Attributes?.Name));

                if (project != null)
                {
                    Log.Debug("SelsaRix project has been founded in hubName:'{0}'.hubId:'{1}'. nubTyep:'{2}'",
                        hub.Attributes?.Name,
                        hub.Id,
                        hub.Type
                        );

                    // Stops at the first hub with a match, so later hubs are not queried.
                    break;
                }
            }

            // The throw expression runs before the assignment, so on failure _projectHash stays
            // null and the next call searches again.
            _projectHash = project ?? throw new APIException("SelsaRix project is not defined");
            return project;
        }
        private A360.A360Item GetFolder(String projectId, String rootFolderId, String name)
        {
            Log.Debug("A360Storage.GetFolder() Start. projectId:'{0}'. rootFolderId:'{1}'. name:'{2}'",
                projectId,
                rootFolderId,
                name
                );

            A360.A360Item item = null;

            // Key example: root folder "r1" and name "Proj" give "r1_Proj"; a null root id gives
            // "_Proj".
            String key = String.Format("{0}_{1}", rootFolderId, name);

            // A cache hit skips both the lookup and the creation calls.
            if (_itemHash.TryGetValue(key, out item))
            {
                Log.Trace("A360Storage.GetFolder(). Folder has been found in hash. id:'{0}'. name:'{1}'", item.Id, item.Attributes.Name);

                return item;
            }

            // Asks for content of the root folder filtered by the folder type and this name; when
            // several match, the first one is taken.
            item = _api.GetContent(projectId, rootFolderId, "folders:autodesk.core:Folder", name)
                .FirstOrDefault();

            if (item == null)
            {
                item = _api.CreateNewFolder(projectId, rootFolderId, name);
                // A null from creation becomes an exception, so the API path never hands back a
                // null folder.
                if (item == null)
                {
                    throw new APIException("Cannot create folder:'{0}'", name);
                }
            }

            // The folder is added only after it exists on the server, so failed lookups are not
            // cached.
            _itemHash.Add(key, item);

            Log.Debug("A360Storage.GetFolder() Finished. projectId:'{0}'. rootFolderId:'{1}'. name:'{2}'",
                projectId,
                rootFolderId,
                name
                );

            return item;
        }

    }

    /// <summary>
    /// Uploads into SelsaRix/&lt;remotePath&gt; in the account, adding a new version when a file of
    /// the same name is already in the target folder, and returns the Box file id.
    /// </summary>
    public class BoxComStorage : IStorage
    {
        /// <summary>
        /// 20 MiB (20 × 1024 × 1024 bytes); files up to and including this size go through one
        /// request, larger ones through an upload session.
        /// </summary>
        private const Int64 ChunkSize = 20971520;

        /// <summary>
        /// Folders keyed by "&lt;parentId&gt;_&lt;name&gt;", filled by GetOrCreateFolder.
        /// </summary>
        private QueueDictionary<String, BoxCom.BoxComItem> _itemHash;
        private readonly BoxCom.BoxComAPI _api;

        #region IStorage methods
        /// <summary>
        /// Type of current storage - Box
        /// </summary>
        public EStorageType Type { get { return EStorageType.BoxCom; } }
        /// <summary>
        /// Box Storage constructor
        /// </summary>
        public BoxComStorage(CloudConfiguration config)
        {
            // The token is kept on the API object, and Upload reuses it to build the upload
            // client.
            _api = new SelsaRix.UploaderStorage.BoxCom.BoxComAPI(config.access_token);
            _itemHash = new QueueDictionary<String, BoxCom.BoxComItem>(10);
        }
        public void Dispose() { }
        /// <summary>
        /// Return web link to file
        /// </summary>
        public string Share(IStorageFile sFile)
        {
            // Builds the link from StorageId, which this class's Upload returns but does not
            // assign; the link is only meaningful when StorageId holds a Box file id.
            return string.Format(@"https://app.box.com/file/{0}", sFile.StorageId);
        }
        /// <summary>
        /// Upload file into Box
        /// </summary>
        public String Upload(IStorageFile sFile, String remotePath)
        {
            String filePath = sFile.FilePath;

            // Box folder id "0" is the account root. Files go under SelsaRix/<remotePath>, and each
            // folder is created on first use.
            BoxCom.BoxComItem selsaRixFolder = GetOrCreateFolder("0", "SelsaRix");
            // remotePath is used as a single folder name under SelsaRix and is matched by exact
            // name.
            BoxCom.BoxComItem projectFolder = GetOrCreateFolder(selsaRixFolder.Id, remotePath);
            Log.Debug("BoxComStorage Upload(). Project folder initialized. filePath:'{0}'. folderName:'{1}'. folderId:'{2}'", filePath, projectFolder.Name, projectFolder.Id);

            String fileName = Path.GetFileName(filePath);
            
            BoxCom.BoxComItem targetFile = null;
            // A null listing is treated like an empty folder, which leads to a new file rather
            // than a new version.
            List<BoxCom.BoxComItem> items = _api.GetFolderItems(projectFolder.Id);
            if (items != null)
            {
                // Only a file entry with the exact, case-sensitive name counts; a folder of the
                // same name is ignored.
                targetFile = items.FirstOrDefault(i => 
                BoxCom.BoxComItemType.File == i.Type
                && fileName.Equals(i.Name)
                );
            }




            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (BinaryReader br = new BinaryReader(fs))
            {
                // A separate upload client is built on each call from the same token.
                BoxCom.BoxComUploadAPI upload = new BoxCom.BoxComUploadAPI
                    (
                    _api.Token
                    );



                // Example: a file of exactly 20971520 bytes takes this branch; one byte more goes
                // to the session path.
                if (ChunkSize >= fs.Length)
                {
                    //Upload file by POST method
                    Log.Debug("BoxComStorage Upload(). Small file upload started. filePath:'{0}'. fileSize:'{1}'", filePath, fs.Length);
                    // The Int32 cast stays in range here because the length is at most ChunkSize.
                    byte[] bytes = br.ReadBytes((Int32)fs.Length);

                    if (targetFile == null)
                    {
                        //Create new file
                        targetFile = upload.UploadFile(bytes, fileName, projectFolder.Id);
                    }
                    else
                    {
                        //Create new version
                        targetFile = upload.UploadFileVersion(bytes, targetFile.Id);
                    }
                    Log.Debug("BoxComStorage Upload(). Small file upload finished. filePath:'{0}'. fileSize:'{1}'. fileId:'{2}'", filePath, fs.Length, targetFile.Id);
                    return targetFile.Id;
                }
                else
                {
                    Log.Debug("BoxComStorage Upload(). Chunk file upload started. filePath:'{0}'. fileSize:'{1}'.", filePath, fs.Length);
                    //Initialize chunk upload
                    BoxCom.BoxComSession upSession = null;
                    // New and existing files both get a session sized to the full file length;
                    // only the target differs.
                    if (targetFile == null)
                    {
                        //Create new session for new file
                        upSession = upload.CreateFileUploadSession(fileName, projectFolder.Id, fs.Length);
                    }
                    else
                    {
                        //Create new session for new version
                        upSession = upload.CreateVersionUploadSession(fileName, targetFile.Id, fs.Length);
                    }
                    // The server sets PartSize and TotalParts; the loop below reads PartSize bytes
                    // per request.
                    Log.Debug("BoxComStorage Upload(). Chunk session initialized. filePath:'{0}'. sessionId:'{1}'. totalParts:'{2}'", filePath, upSession.Id, upSession.TotalParts);

                    //Send chunks
                    List<BoxCom.BoxComSessionPart> readyParts = new List<SelsaRix.UploaderStorage.BoxCom.BoxComSessionPart>();
                    Int64 fileSize = fs.Length;
                    Int64 offset = 0;
                    // Example with a PartSize of 8388608 and a file of 20971521 bytes: parts start
                    // at 0, 8388608 and 16777216, the last one 4194305 bytes long, after which
                    // offset equals fileSize and the loop ends.
                    while (offset < fileSize)
                    {
                        // At the end of the file ReadBytes returns fewer bytes, which makes the
                        // final part shorter.
                        Byte[] bytes = br.ReadBytes(upSession.PartSize);
                        // Each part carries its offset and the total size; the returned part
                        // records are kept in order for the commit.
                        BoxCom.BoxComSessionPart part = upload.UploadSessionChunk(upSession.Id, bytes, offset, fileSize);
                        readyParts.Add(part);

                        Log.Debug("BoxComStorage Upload(). Chunk sended. filePath:'{0}'. partId:'{1}'. offset:'{2}'. size:'{3}'.", filePath, part.PartId, part.Offset, part.Size);
                        // Advancing by the bytes actually read keeps offset in step with the
                        // stream position.
                        offset += bytes.Length;
                    }

                    using (SHA1 sha1 = new SHA1CryptoServiceProvider())
                    {
                        // The chunk loop left the stream at its end; rewinding lets the hash cover
                        // the whole file.
                        fs.Position = 0;
                        // The commit carries the base64 SHA-1 of the full contents together with
                        // every uploaded part.
                        String digest = Convert.ToBase64String(sha1.ComputeHash(fs));
                        targetFile = upload.CommitFileUploadSession(upSession.Id, readyParts, digest);
                        Log.Debug("BoxComStorage Upload(). Chunk session commited. filePath:'{0}'. sessionId:'{1}'.", filePath, upSession.Id);
                    }

                    return targetFile.Id;
                }



            }
        }

        /// <summary>
        /// Box uploads keep no cross-file references; nothing is done.
        /// </summary>
        public void SetReferences(IEnumerable<IStorageFile> references)
        {

        }
        #endregion




        //###################################################################

        private BoxCom.BoxComItem GetOrCreateFolder(String parentFolderId, String folderName)
        {
            BoxCom.BoxComItem item = null;
            // Example key: parent "0" and name "SelsaRix" give "0_SelsaRix".
            String hashKey = String.Format("{0}_{1}", parentFolderId, folderName);
            
            if (_itemHash.TryGetValue(hashKey, out item))
            {
                Log.Trace("BoxComStorage.GetOrCreateFolder(). Folder has been found in hash. name:'{0}'. parent:'{1}'", folderName, parentFolderId);
                return item;
            }

            //No folder in hash. Try to find folder inside parent folder
            List<BoxCom.BoxComItem> items = _api.GetFolderItems(parentFolderId);

            // A null listing falls through to creation, the same as finding no match.
            if (items != null)
            {
                // Matches only folders whose name equals folderName exactly.
                item = items
                    .FirstOrDefault(i => BoxCom.BoxComItemType.Folder == i.Type && folderName.Equals(i.Name));
            }

            if (item == null)
            {
                item = _api.CreateFolder(folderName, parentFolderId);
                Log.Trace("BoxComStorage.GetOrCreateFolder(). New folder has been created. name:'{0}'. parent:'{1}'", folderName, parentFolderId);
            }

            // Cached after a find or a create, so a later call with the same pair returns from the
            // cache while the entry is held.
            _itemHash.Add(hashKey, item);

            return item;
        }
    }
    /// <summary>
    /// Uploads to a path built from the project name and the file name, overwriting any file
    /// already at that path, and creates or reuses a public shared link on request; the async
    /// Dropbox calls are waited on synchronously.
    /// </summary>
    public class DropboxStorage : IStorage
    {
        private DropboxClient _client;

        /// <summary>
        /// 4 MiB (4194304 bytes); files larger than this use an upload session, files of this size
        /// or less a single upload.
        /// </summary>
        private const int ChunkSize = 4096 * 1024;
        #region IStorage methods
        /// <summary>
        /// Type of current storage - Dropbox
        /// </summary>
        public EStorageType Type { get { return EStorageType.Dropbox; } }
        /// <summary>
        /// Dropbox Storage constructor
        /// </summary>
        public DropboxStorage(CloudConfiguration config)
        {
            _client = new DropboxClient(config.access_token);
        }
        public void Dispose()
        {
            if (_client != null)
            {
                _client.Dispose();
            }
        }

        /// <summary>
        /// Upload file into Dropbox
        /// </summary>
        public String Upload(IStorageFile sFile, String projectName)
        {
            String filePath = sFile.FilePath;

            String remotePath;
            // Example: projectName "P" and a file path ending in "b.dwg" give "/P/b.dwg"; a blank
            // or whitespace project name puts the file at "/b.dwg".
            if (String.IsNullOrWhiteSpace(projectName))
            {
                remotePath = String.Format(@"/{0}", Path.GetFileName(filePath));
            }
            else
            {
                remotePath = String.Format(@"/{0}/{1}", projectName, Path.GetFileName(filePath));
            }

            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (fs.Length > ChunkSize)
                {
                    // Wait blocks until the upload finishes; a failure surfaces as an
                    // AggregateException thrown from Wait.
                    UploadBigFile(remotePath, fs).Wait();
                }
                else
                {
                    UploadSmallFile(remotePath, fs).Wait();
                }
            }
            // The Dropbox path is returned, and Share needs that same path in StorageId.
            return remotePath;
        }

        public void SetReferences(IEnumerable<IStorageFile> references)
        {

        }
        #endregion

        private async Task UploadSmallFile(String remotePath, FileStream stream)
        {
            // Overwrite mode replaces an existing file at remotePath.
            var md = await _client.Files.UploadAsync(remotePath, WriteMode.Overwrite.Instance, false, null, false, stream);
        }

        private async Task UploadBigFile(String remotePath, FileStream stream)
        {
            // One buffer is reused for every chunk; each MemoryStream wraps only its first
            // bytesRead bytes.
            byte[] buffer = new byte[ChunkSize];
            UInt64 bytesSent = 0;
            String sessionId = null;

            // The loop leaves only through the finish branch below.
            while (true)
            {
                Int32 bytesRead = stream.Read(buffer, 0, ChunkSize);

                using (MemoryStream memStream = new MemoryStream(buffer, 0, bytesRead))
                {
                    // The first chunk opens the session and yields the session id used by every
                    // later call.
                    if (bytesSent == 0)
                    {
                        var adv = await _client.Files.UploadSessionStartAsync(false, memStream);
                        sessionId = adv.SessionId;
                    }
                    else
                    {
                        // The cursor offset is the count of bytes already sent, which tells the
                        // session where this chunk belongs.
                        UploadSessionCursor cursor = new UploadSessionCursor(sessionId, bytesSent);

                        // Example with a 10485760-byte file: chunk 1 starts the session, chunk 2
                        // ends at 8388608, below the length, so it is appended, and chunk 3 ends
                        // at 10485760 and finishes the upload at remotePath.
                        if ((UInt64)(bytesSent + (UInt64)bytesRead) < (UInt64)stream.Length)
                        {
                            await _client.Files.UploadSessionAppendV2Async(cursor, false, memStream);
                        }
                        else
                        {
                            await _client.Files.UploadSessionFinishAsync(cursor, new CommitInfo(remotePath, WriteMode.Overwrite.Instance), memStream);
                            break;
                        }
                    }

                    // Counted after the call, so the next cursor starts where this chunk ended.
                    bytesSent += (UInt64)bytesRead;
                }
            }
        }

        public string Share(IStorageFile sFile)
        {
            // StorageId must be the Dropbox path that Upload returned.
            String path = sFile.StorageId;

            String cursor = null;
            // .Result blocks on the request; a failure surfaces as AggregateException.
            ListSharedLinksResult links = _client.Sharing.ListSharedLinksAsync(path, cursor, true).Result;
            // When no link exists, a new public one is created; otherwise the first listed link is
            // returned, whatever its visibility.
            if (links.Links.Count() == 0)
            {
                //Need to create link
                var setting = new SharedLinkSettings(new RequestedVisibility().AsPublic);
                var ol = _client.Sharing.CreateSharedLinkWithSettingsAsync(path, setting).Result;
                return ol.Url;
            }
            else
            {
                return links.Links[0].Url;
            }
        }
    }

    #region Storage for Forge.OSS and Forge SelsaRix
    public class ForgeOssStorage : IStorage
    {
        private readonly ForgeOss.ForgeOssAPI _api;
        /// <summary>
        /// Web service client, used for the Forge token in the constructor and for the translation
        /// request in SetReferences.
        /// </summary>
        private readonly SelsaRix.GarmeTia.SelsaRixWebService _bomApi;
        /// <summary>
        /// Bucket key derived from baseURL in the constructor; every upload of this instance goes
        /// into it.
        /// </summary>
        private readonly String _bucketName;
        #region IStorage methods
        /// <summary>
        /// Type of current storage - Forge
        /// </summary>
        public EStorageType Type { get { return EStorageType.ForgeSelsaRix; } }
        /// <summary>
        /// Forge Storage constructor
        /// </summary>
        public ForgeOssStorage(String login, String password, String baseURL)
        {
            _bomApi = new SelsaRixWebService(login, password, baseURL);
            // The service token is obtained first; the Forge token is then requested through the
            // service with the "data:write" scope.
            _bomApi.GetToken(true);
            SelsaRix.GarmeTia.Models.AccessTokenInfo token = _bomApi.GetForgeToken("data:write");

            _api = new SelsaRix.UploaderStorage.ForgeOss.ForgeOssAPI(token.access_token);
            //Init bucket name
            _bucketName = baseURL.Replace(@"https://api", "bom");
            // The character class is case-sensitive and keeps only lowercase letters, digits, '-',
            // '_' and '.'; everything else becomes '_'.
            _bucketName = Regex.Replace(_bucketName, "[^-_.a-z0-9]", "_");
            Log.Debug("ForgeOssStorage.ctor() bucket has been initialized:'" + _bucketName + "'");
        }
        public void Dispose() { }

        /// <summary>
        /// Return web link to file
        /// </summary>
        public string Share(IStorageFile sFile)
        {
            // This storage produces no link here; links come from SetReferences through
            // StorageLink.
            return null;
        }
        /// <summary>
        /// Upload file into Forge OSS
        /// </summary>
        public String Upload(IStorageFile sFile, String projectName)
        {
            String filePath = sFile.FilePath;
            // The object name gets BomId and a hyphen in front, so BomId 42 and "part.ipt" give
            // "42-part.ipt".
            String fileName = Path.GetFileName(filePath);

            //Need to add BomID as prefix
            fileName = sFile.BomId + "-" + fileName;
            //Upload file
            SelsaRix.UploaderStorage.ForgeOss.ForgeBucketObject response = _api.UploadFile(fileName, _bucketName, filePath);
            // On failure StorageId is left unchanged and null is returned; GetChildRefs later
            // skips files whose StorageId is blank.
            if (response == null)
            {
                //Upload failed;
                Log.Warn(String.Format("ForgeOssStorage.Upload() File Upload Error. file:'{0}'. {1}", fileName, _api.LastResponse));
                return null;
            }

            Log.Debug("ForgeOssStorage.Upload() '" + fileName + "' has been deployed to '" + response.BucketKey + "'. urn:'" + response.ObjectId + "'");

            // SetReferences reads this ObjectId, both for the root urn and for each child
            // reference.
            sFile.StorageId = response.ObjectId;
            return response.ObjectId;
        }

        /// <summary>
        /// Must run after Upload has set StorageId on the files. It builds a reference tree from
        /// the "3DView" entries, linked by ParentId to SourceId, posts one translation request for
        /// the root, and then gives every file a link built from the root urn.
        /// </summary>
        public void SetReferences(IEnumerable<IStorageFile> references)
        {
            //Detect root component
            List<IStorageFile> assemblies = references.Where(r => String.Equals(r.FileType, "3DView")).ToList();


            // The root is the first "3DView" entry with a blank ParentId; without one, no request
            // is made and no links are set.
            IStorageFile rootComponent = assemblies.FirstOrDefault(r => String.IsNullOrWhiteSpace(r.ParentId));
            if (rootComponent == null)
            {
                Log.Warn("ForgeOssStorage.SetReferences() Cannot define root component in reference list");
                return;
            }
            //Detect rooit component data
            String rootName = Path.GetFileName(rootComponent.FilePath);
            String rootUrn = rootComponent.StorageId;
            Log.Debug("ForgeOssStorage.SetReferences() Root component detected name:'" + rootName + "'. urn:'" + rootUrn + "'");
            //Init container for model
            SelsaRix.UploaderStorage.ForgeOss.ForgeRefContainer container = new SelsaRix.UploaderStorage.ForgeOss.ForgeRefContainer()
            {
                Filename = rootName,
                Urn = rootUrn
            };


            //Get all children references
            container.References = GetChildRefs(rootComponent.SourceId, assemblies);

            //MAke request
            String result = _bomApi.PostForgeTranslationRequest
                (
                //base64 encoded urn
                Utils.Base64Encode(rootUrn),

                //Body of request
                Utils.ToJSON(container)
                );

            // The response text is only logged; it does not affect the links set below.
            Log.Debug("ForgeOssStorage.SetReferences() Model translation has been set requested with a result:'" + result + "'");

            //Save link in files. Need to set all links cause all elements can be required into VF

            foreach (IStorageFile file in references)
            {
                // Runs over all references, not only the "3DView" ones, and each file gets the
                // root's urn paired with its own file name.
                String fileName = Path.GetFileName(file.FilePath);
                file.StorageLink = GetLinkFromUrn(rootComponent.StorageId, fileName);

                Log.Debug("ForgeOssStorage.SetReferences() StorageLink has been defined. fileName:'" + fileName + "'. Link:'" + file.StorageLink + "' ");
            }
        }

        #endregion




        //###################################################################

        private List<ForgeOss.ForgeReference> GetChildRefs(String parentId, IEnumerable<IStorageFile> refCollection)
        {

            //Get all children files
            IEnumerable<IStorageFile> child = refCollection.Where(r => String.Equals(parentId, r.ParentId));

            //Init collection
            List<ForgeOss.ForgeReference> result = new List<ForgeOss.ForgeReference>();

            //Process pall child elements one by one
            foreach (IStorageFile file in child)
            {
                // Children are entries whose ParentId equals parentId; each one's SourceId becomes
                // the next parentId, so the tree follows the ParentId-to-SourceId links.
                String fileName = Path.GetFileName(file.FilePath);

                // A child without a StorageId is skipped together with its whole subtree, because
                // the recursion below is never entered for it.
                if (String.IsNullOrWhiteSpace(file.StorageId))
                {
                    Log.Warn("ForgeOssStorage.SetReferences() Unprocessed file detected.  name:'" + fileName + "'. urn:'" + file.StorageId + "'. parent:'" + parentId + "'");
                    continue;
                }
                String urn = file.StorageId;
                Log.Debug("ForgeOssStorage.SetReferences() Component detected name:'" + fileName + "'. urn:'" + urn + "'. parent:'" + parentId + "'");

                SelsaRix.UploaderStorage.ForgeOss.ForgeReference component = new SelsaRix.UploaderStorage.ForgeOss.ForgeReference()
                {
                    FileName = fileName,
                    Urn = urn,
                    
                };

                // A leaf gets null here, not an empty list, from the check at the end.
                component.References = GetChildRefs(file.SourceId, refCollection);
                result.Add(component);
            }

            //Check result list
            if (0 >= result.Count)
            {
                // Returns null instead of an empty list, so leaves and a root without children
                // carry no References value.
                return null;
            }
            return result;
        }
        private String GetLinkFromUrn(String forgeUrn, String forgeName = null)
        {
            String base64EncodedContext = Utils.Base64Encode(Utils.ToJSON(new { urn = Utils.Base64Encode(forgeUrn), name = forgeName }));
            return "3DView://" + base64EncodedContext;
        }



    }

    /// <summary>
    /// Adds no members to APIException; both constructors pass their arguments straight through, so
    /// only the type sets it apart.
    /// </summary>
    public class APIUnauthorizedException : APIException
    {
        public APIUnauthorizedException(String message, params String[] args)
            : base (message, args)
        {

        }
        public APIUnauthorizedException(Exception innerException, String message, params String[] args)
            : base(innerException, message, args)
        {

        }
    }
    #endregion

    /// <summary>
    /// Uploads into SelsaRix/&lt;projectName&gt; on Google Drive, updating the first same-named
    /// file found in that folder or uploading a new one, and returns its web view link.
    /// </summary>
    public class GoogleDriveStorage : IStorage
    {
        private readonly GoogleDrive.GoogleDriveAPI _api;

        /// <summary>
        /// Folders keyed by folder name alone, filled by GetOrCreateFolder.
        /// </summary>
        private QueueDictionary<String, GoogleDrive.GoogleDriveFile> _itemHash = new QueueDictionary<String, GoogleDrive.GoogleDriveFile>(10);
        #region IStorage methods
        /// <summary>
        /// Type of current storage - GoogleDrive
        /// </summary>
        public EStorageType Type { get { return EStorageType.GoogleDrive; } }

        /// <summary>
        /// GoogleDrive Storage constructor
        /// </summary>
        public GoogleDriveStorage(CloudConfiguration config)
        {
            _api = new GoogleDrive.GoogleDriveAPI(config.access_token);
        }
        public void Dispose() { }
        /// <summary>
        /// Return web link to file.
        /// </summary>
        public string Share(IStorageFile sFile)
        {
            // Returns StorageId as the link; this class's Upload returns the web view link but
            // does not store it.
            return sFile.StorageId;
        }
        /// <summary>
        /// Upload file into GoogleDrive
        /// </summary>
        public String Upload(IStorageFile sFile, String projectName)
        {
            // A blank projectName is rejected before any request is made.
            if (String.IsNullOrWhiteSpace(projectName))
            {
                Log.Error("GoogleDriveStorage.Upload(). projectName is empty:'{0}'", projectName);
                throw new ArgumentNullException("projectName cannot be null");
            }

            // The SelsaRix folder is looked up with a null parent, and the project folder is then
            // looked up inside it.
            GoogleDrive.GoogleDriveFile rootFolder = GetOrCreateFolder("SelsaRix");
            GoogleDrive.GoogleDriveFile folder = GetOrCreateFolder(projectName, rootFolder.Id);

            String filePath = sFile.FilePath;

            //Detect file name
            String name = Path.GetFileName(filePath);
            // The listing is taken before the file is read, and it alone decides between an update
            // and a new upload.
            GoogleDrive.GoogleDriveFileList existedFiles = _api.GetFiles(name, folder.Id);
            GoogleDrive.GoogleDriveFile file;

            // upload file
            using (FileStream fs = System.IO.File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (BinaryReader br = new BinaryReader(fs))
            {
                // The whole file goes into one array, which either call below receives.
                byte[] bytes = br.ReadBytes((Int32)fs.Length);
                // A null at either level, or an empty list, means no existing file, so a new one
                // is uploaded into the folder.
                if (existedFiles != null && existedFiles.Files != null && 0 < existedFiles.Files.Count)
                {
                    // When several files share the name, only the first one listed is updated.
                    String fileId = existedFiles.Files[0].Id;
                    file = _api.UpdateFile(bytes, name, fileId);
                    Log.Debug("GoogleDriveStorage.Upload(). File has been updated. name:'{0}'. link:'{1}'", file.Name, file.WebViewLink);
                }
                else
                {
                    file = _api.UploadFile(bytes, name, folder.Id);
                    Log.Debug("GoogleDriveStorage.Upload(). File has been uploaded. name:'{0}'. link:'{1}'", file.Name, file.WebViewLink);
                }
            }

            return file.WebViewLink;
        }
        #endregion


        private GoogleDrive.GoogleDriveFile GetOrCreateFolder(String folderName, String parentId = null)
        {

            GoogleDrive.GoogleDriveFile item = null;

            // Because the key is the name alone, a cached folder is returned for that name
            // whatever parentId is passed.
            if (_itemHash.TryGetValue(folderName, out item))
            {
                Log.Trace("GoogleDriveStorage.GetOrCreateFolder(). Folder has been found in hash. name:'{0}'. parent:'{1}'", folderName, parentId);

                return item;
            }

            // if item was not found in the hash, search or create item on the server
            GoogleDrive.GoogleDriveFileList files = _api.GetFolders(folderName, parentId);

            // use the first folder found with the same name
            if (files != null && files.Files != null && 0 < files.Files.Count)
            {
                item = files.Files[0];
                Log.Debug("GoogleDriveStorage.GetOrCreateFolder(). Folder has been get from API. name:'{0}'. parent:'{1}'", folderName, parentId);
            }
            // Reached with item still null when the listing was null or empty.
            if (item == null)
            {
                item = _api.CreateFolder(folderName, parentId);
                Log.Debug("GoogleDriveStorage.GetOrCreateFolder(). Folder has been created. name:'{0}'. id:'{1}'", item.Name, item.Id);
            }

            // Only folders are cached; files are listed again on every upload.
            _itemHash.Add(folderName, item);

            return item;
        }

        /// <summary>
        /// No references are kept for Google Drive; nothing is done.
        /// </summary>
        public void SetReferences(IEnumerable<IStorageFile> sFile)
        {

        }
    }
}
