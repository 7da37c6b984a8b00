// Stand-in for the host BOM engine's Melnotro.BOM.Export.FileLockedCannotWriteException.
namespace Melnotro.BOM.Export
{
    public class FileLockedCannotWriteException : BomExportException
    {
        public FileLockedCannotWriteException(string fileName) : base("The file is locked and cannot be written: " + fileName, null)
        {
        }
    }
}
