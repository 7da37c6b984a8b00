// Stand-in for Dropbox.Api's file routes (package not served): uploads, whole or in sessions, into DropboxStore.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Dropbox.Api.Files
{
    public class FilesUserRoutes
    {
        private readonly DropboxStore _store;

        public FilesUserRoutes(DropboxStore store)
        {
            _store = store;
        }

        /// <summary>
        /// This stub ignores mode, autorename, clientModified and mute, and always overwrites the
        /// path in DropboxStore. Dropbox applies the write mode and can report a conflict or rename
        /// the file.
        /// </summary>
        public Task<FileMetadata> UploadAsync(string path, WriteMode mode, bool autorename, DateTime? clientModified, bool mute, Stream body)
        {
            var content = new MemoryStream();
            body.CopyTo(content);
            return Task.FromResult(Save(path, content.ToArray()));
        }

        public Task<UploadSessionStartResult> UploadSessionStartAsync(bool close, Stream body)
        {
            var sessionId = Guid.NewGuid().ToString("N");
            var content = new MemoryStream();
            body.CopyTo(content);
            _store.Sessions[sessionId] = content;
            return Task.FromResult(new UploadSessionStartResult(sessionId));
        }

        public Task UploadSessionAppendV2Async(UploadSessionCursor cursor, bool close, Stream body)
        {
            Append(cursor, body);
            return Task.CompletedTask;
        }

        public Task<FileMetadata> UploadSessionFinishAsync(UploadSessionCursor cursor, CommitInfo commit, Stream body)
        {
            var content = Append(cursor, body);
            _store.Sessions.TryRemove(cursor.SessionId, out _);
            return Task.FromResult(Save(commit.Path, content.ToArray()));
        }

        // Data must follow on at the cursor's offset, as the service requires.
        private MemoryStream Append(UploadSessionCursor cursor, Stream body)
        {
            if (!_store.Sessions.TryGetValue(cursor.SessionId, out var content))
                throw new InvalidOperationException($"Unknown upload session '{cursor.SessionId}'");
            if ((ulong)content.Length != cursor.Offset)
                throw new InvalidOperationException($"Incorrect offset {cursor.Offset}, the session holds {content.Length} bytes");
            body.CopyTo(content);
            return content;
        }

        private FileMetadata Save(string path, byte[] content)
        {
            _store.Files[path] = content;
            return new FileMetadata(path, (ulong)content.Length);
        }
    }
}
