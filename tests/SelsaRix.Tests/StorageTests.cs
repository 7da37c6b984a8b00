/*
 * Uploads a file of a little over 8 MiB to DropboxStorage, then shares it twice. The test checks
 * the storage path that Upload returns and that the bytes stored under that path in
 * Dropbox.Api.DropboxStore match the file. It also checks that a second Share returns the same
 * link.
 */
using System;
using System.IO;
using SelsaRix.UploaderStorage;
using Xunit;

namespace SelsaRix.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// Fixed identifiers; only FilePath, StorageId and StorageLink are set by the test or by
        /// the storage.
        /// </summary>
        private class StorageFile : IStorageFile
        {
            public string SourceId => "R1";
            public string ParentId => null;
            public string BomId => "bom-1";
            public string FileType => "CAD";
            public string FilePath { get; set; }
            public string StorageId { get; set; }
            public string StorageLink { get; set; }
        }

        [Fact]
        public void DropboxUploadsLargeFileInChunksAndSharesOneLink()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".step");
            // 8,388,625 bytes: twice 4096*1024 plus 17, so the size is not a whole multiple of
            // that block.
            var content = new byte[4096 * 1024 * 2 + 17];
            // A fixed seed gives the same bytes on every run.
            new Random(1).NextBytes(content);
            File.WriteAllBytes(path, content);
            // A new token per run, so the store's account for it starts empty.
            var token = Guid.NewGuid().ToString();
            var file = new StorageFile { FilePath = path };

            using (var storage = new DropboxStorage(new CloudConfiguration { access_token = token }))
            {
                file.StorageId = storage.Upload(file, "Board");
                var link = storage.Share(file);

                // The storage id is the project folder followed by the file name.
                Assert.Equal("/Board/" + Path.GetFileName(path), file.StorageId);
                Assert.Equal(content, Dropbox.Api.DropboxStore.ForAccount(token).Files[file.StorageId]);
                // Sharing again returns the link from the first Share.
                Assert.Equal(link, storage.Share(file));
            }
        }
    }
}
