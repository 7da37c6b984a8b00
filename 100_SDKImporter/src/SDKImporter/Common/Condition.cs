using SDKImporter.Common;

namespace SDKImporter
{
    internal static class Condition
    {
        /// <summary>
        /// Throws ImporterException with message when condition is false.
        /// </summary>
        public static void Check(bool condition, string message)
        {
            if (!condition) throw new ImporterException(message);
        }
    }
}
