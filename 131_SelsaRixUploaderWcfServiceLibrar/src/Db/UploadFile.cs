using System;

namespace SelsaRix.UploaderWcfServiceLibrary.Db
{
    /// <summary>
    /// One queued file, a row of the UploadFiles table; it stays until its request is done and
    /// the database is cleaned up, so a restarted service can pick it up again.
    /// </summary>
    public class UploadFile
    {
        public int Id { get; set; }

        public string RequestId { get; set; }

        public string SourceId { get; set; }

        public string ParentId { get; set; }

        public string BomDocumentId { get; set; }

        public string BomDocumentType { get; set; }

        public string ProjectName { get; set; }

        public string FilePath { get; set; }

        public string FileType { get; set; }

        public bool FileDelete { get; set; }

        public UploaderStorage.EStorageType Storage { get; set; }

        public EUploadStatus Status { get; set; }

        public string StorageId { get; set; }

        public string StorageLink { get; set; }

        public DateTime DateAdded { get; set; }

        public bool IsProcessed { get; set; }

        public UploadConfiguration Configuration { get; set; } = new UploadConfiguration();
    }
}
