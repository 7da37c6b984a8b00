/*
 * Sends file content to Box. A small file goes up in one multipart request, as a new file or as a
 * new version of an existing one. A large file uses a session: create it, put each chunk with its
 * byte range and its own SHA-1, collect the returned parts in order, then commit them with the
 * whole file's digest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using RestSharp;

namespace SelsaRix.UploaderStorage.BoxCom
{
    /// <summary>
    /// Box uploads: a whole small file or a new version of one, or a large file in a chunked session
    /// that is committed with the whole file's SHA-1.
    /// </summary>
    public class BoxComUploadAPI : CloudApi
    {
        public const string BaseUrl = "https://upload.box.com/api/2.0/";

        public BoxComUploadAPI(string token) : base(BaseUrl, token)
        {
        }

        public BoxComItem UploadFile(byte[] bytes, string fileName, string folderId)
        {
            var request = Request("files/content", Method.POST);
            // The name and parent folder travel as a JSON attributes form field next to the file
            // part. The response is a list, and its first entry is taken, or null when there is
            // none.
            request.AddParameter("attributes", JsonConvert.SerializeObject(new { name = fileName, parent = new { id = folderId } }));
            request.AddFile("file", bytes, fileName);
            return Execute<BoxComItemList>(request)?.Entries?.FirstOrDefault();
        }

        public BoxComItem UploadFileVersion(byte[] bytes, string fileId)
        {
            var request = Request($"files/{fileId}/content", Method.POST);
            // The file id also serves as the file name of the multipart part.
            request.AddFile("file", bytes, fileId);
            return Execute<BoxComItemList>(request)?.Entries?.FirstOrDefault();
        }

        public BoxComSession CreateFileUploadSession(string fileName, string folderId, long fileSize)
        {
            return Execute<BoxComSession>(Request("files/upload_sessions", Method.POST,
                new { folder_id = folderId, file_size = fileSize, file_name = fileName }));
        }

        public BoxComSession CreateVersionUploadSession(string fileName, string fileId, long fileSize)
        {
            return Execute<BoxComSession>(Request($"files/{fileId}/upload_sessions", Method.POST,
                new { file_size = fileSize, file_name = fileName }));
        }

        public BoxComSessionPart UploadSessionChunk(string sessionId, byte[] bytes, long offset, long fileSize)
        {
            var request = Request($"files/upload_sessions/{sessionId}", Method.PUT);
            // The range end is inclusive. Example: 8 bytes at offset 0 of a 20-byte file give
            // "bytes 0-7/20".
            request.AddHeader("Content-Range", $"bytes {offset}-{offset + bytes.Length - 1}/{fileSize}");
            using (var sha1 = SHA1.Create())
            {
                // This digest covers only this chunk, as a base64 SHA-1.
                request.AddHeader("Digest", "sha=" + Convert.ToBase64String(sha1.ComputeHash(bytes)));
            }
            request.AddParameter("application/octet-stream", bytes, ParameterType.RequestBody);
            return Execute<PartResponse>(request)?.Part;
        }

        public BoxComItem CommitFileUploadSession(string sessionId, List<BoxComSessionPart> parts, string digest)
        {
            var request = Request($"files/upload_sessions/{sessionId}/commit", Method.POST, new { parts });
            // The caller passes the digest without the "sha=" prefix, which is added here. parts
            // are the results collected from UploadSessionChunk.
            request.AddHeader("Digest", "sha=" + digest);
            return Execute<BoxComItemList>(request)?.Entries?.FirstOrDefault();
        }

        /// <summary>
        /// Unwraps the part object from a chunk response.
        /// </summary>
        private class PartResponse
        {
            public BoxComSessionPart Part { get; set; }
        }
    }
}
