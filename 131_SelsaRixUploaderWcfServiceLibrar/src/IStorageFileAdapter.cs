/*
 * Wraps a database upload record so storage code can read its source, parent, document id, type
 * and path through IStorageFile. Storage id and link are written straight back into that same
 * record. AsDbFile hands the record back once storage has filled those fields.
 */
using SelsaRix.UploaderStorage;
using SelsaRix.UploaderWcfServiceLibrary.Db;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    internal class IStorageFileAdapter: IStorageFile
    {
        /// <summary>
        /// Every property reads and writes this record directly, so no copy ever goes stale.
        /// </summary>
        private Db.UploadFile _dbFile;

        public string SourceId
        {
            get { return _dbFile.SourceId; }
        }
        public string ParentId
        {
            get { return _dbFile.ParentId; }
        }

        public string BomId
        {
            get { return _dbFile.BomDocumentId; }
        }

        public string FileType
        {
            get { return _dbFile.FileType; }
        }

        public string FilePath
        {
            get { return _dbFile.FilePath; }
        }

        public string StorageId
        {
            get { return _dbFile.StorageId; }
            set { _dbFile.StorageId = value; }
        }

        public string StorageLink
        {
            get { return _dbFile.StorageLink; }
            set { _dbFile.StorageLink = value; }
        }

        public IStorageFileAdapter(Db.UploadFile dbFile)
        {
            _dbFile = dbFile;
        }

        public Db.UploadFile AsDbFile()
        {
            return _dbFile;
        }
    }
}
