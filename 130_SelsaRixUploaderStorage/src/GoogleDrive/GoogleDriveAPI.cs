/*
 * Wraps Drive v3 calls. Searches build a query string in which names and ids are escaped by Quote.
 * Searches, folder creation and both multipart uploads all limit the returned fields to id, name
 * and web link.
 */
using RestSharp;

namespace SelsaRix.UploaderStorage.GoogleDrive
{
    /// <summary>
    /// Drive calls: find files and folders by name under a parent, create a folder, upload a file
    /// or a new content for one. Files come back with their id, name and web link.
    /// </summary>
    public class GoogleDriveAPI : CloudApi
    {
        public const string BaseUrl = "https://www.googleapis.com/";
        private const string FolderType = "application/vnd.google-apps.folder";
        private const string Fields = "id,name,webViewLink";

        public GoogleDriveAPI(string token) : base(BaseUrl, token)
        {
        }

        public GoogleDriveFileList GetFiles(string name, string folderId)
        {
            // Folders and trashed files are excluded, so only live files with exactly this name
            // under the folder match.
            return Find($"name = '{Quote(name)}' and '{Quote(folderId)}' in parents and mimeType != '{FolderType}' and trashed = false");
        }

        public GoogleDriveFileList GetFolders(string name, string parentId)
        {
            // Without a parent id, the search is not limited to any folder.
            var parent = parentId == null ? string.Empty : $" and '{Quote(parentId)}' in parents";
            return Find($"name = '{Quote(name)}' and mimeType = '{FolderType}' and trashed = false{parent}");
        }

        public GoogleDriveFile CreateFolder(string name, string parentId)
        {
            var request = Request("drive/v3/files", Method.POST,
                new { name, mimeType = FolderType, parents = parentId == null ? null : new[] { parentId } });
            request.AddQueryParameter("fields", Fields);
            return Execute<GoogleDriveFile>(request);
        }

        public GoogleDriveFile UploadFile(byte[] bytes, string name, string folderId)
        {
            var request = Request("upload/drive/v3/files", Method.POST);
            return Upload(request, bytes, name, new { name, parents = new[] { folderId } });
        }

        public GoogleDriveFile UpdateFile(byte[] bytes, string name, string fileId)
        {
            var request = Request($"upload/drive/v3/files/{fileId}", Method.PATCH);
            // PATCH on an existing file id replaces its content and sets its name; no parent is
            // sent.
            return Upload(request, bytes, name, new { name });
        }

        private GoogleDriveFile Upload(RestRequest request, byte[] bytes, string name, object metadata)
        {
            request.AddQueryParameter("uploadType", "multipart");
            request.AddQueryParameter("fields", Fields);
            // Forced multipart: the JSON metadata part is added first, then the file part.
            request.AlwaysMultipartFormData = true;
            request.AddParameter("metadata", Newtonsoft.Json.JsonConvert.SerializeObject(metadata), "application/json", ParameterType.GetOrPost);
            request.AddFile("file", bytes, name);
            return Execute<GoogleDriveFile>(request);
        }

        private GoogleDriveFileList Find(string query)
        {
            var request = Request("drive/v3/files", Method.GET);
            request.AddQueryParameter("q", query);
            request.AddQueryParameter("fields", $"files({Fields})");
            return Execute<GoogleDriveFileList>(request);
        }

        private static string Quote(string value)
        {
            // Backslashes are doubled before quotes are escaped; in the other order, the backslash
            // added for a quote would itself be doubled. Example: O'Brien becomes O\'Brien. A null
            // value throws.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
