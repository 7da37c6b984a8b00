namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// One file of an upload request, with the id and link the storage gives it.
    /// </summary>
    public interface IStorageFile
    {
        string SourceId { get; }

        string ParentId { get; }

        string BomId { get; }

        string FileType { get; }

        string FilePath { get; }

        string StorageId { get; set; }

        string StorageLink { get; set; }
    }
}
