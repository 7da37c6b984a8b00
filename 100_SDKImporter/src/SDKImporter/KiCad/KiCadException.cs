/*
 * Importer exception for KiCad errors, carrying only a message.
 */
using SDKImporter.Common;

namespace SDKImporter.KiCad
{
    public class KiCadException : ImporterException
    {
        public KiCadException(string message) : base(message)
        {
        }
    }
}
