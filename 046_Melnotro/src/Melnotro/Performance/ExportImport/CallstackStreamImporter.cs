using System;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a base class for Callstack item stream importers.
    /// </summary>
    /// <remarks>
    /// This is a convenience class, see <see cref="CallstackImporter"/> class.
    /// </remarks>
    public abstract class CallstackStreamImporter : CallstackImporter
    {
        /// <summary>
        /// Imports a Callstack item from text is unsupported therefore throws <see cref="NotSupportedException"/>.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="callstacks">Not used.</param>
        /// <param name="parameters">Not used</param>
        /// <exception cref="NotSupportedException">Always throws this exception.</exception>
        public override void ImportFromText(string value, out ICallstackList callstacks, out IParameters parameters)
        {
            // Stream importers read only from streams and files, so passing text always fails.
            throw new NotSupportedException();
        }
    }
}
