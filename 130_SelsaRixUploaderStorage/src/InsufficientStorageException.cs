using SelsaRix.GarmeTia;

namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// The storage has no room left for the file.
    /// </summary>
    public class InsufficientStorageException : APIException
    {
        public InsufficientStorageException(string message, params object[] args) : base(message, args)
        {
        }
    }
}
