using System;

namespace SDKImporter.Common
{
    /// <summary>
    /// A source file that can't be read or understood.
    /// </summary>
    public class ImporterException : Exception
    {
        public ImporterException(string message) : base(message)
        {
        }
    }
}
