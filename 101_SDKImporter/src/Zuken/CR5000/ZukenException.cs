using SDKImporter.Common;

namespace SDKImporter.Zuken.CR5000
{
    /// <summary>
    /// A Zuken file or document the importer can't handle.
    /// </summary>
    public class ZukenException : ImporterException
    {
        public ZukenException(string message) : base(message)
        {
        }
    }
}
