using System;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a base class for Callstack item stream exporters.
    /// </summary>
    /// <remarks>
    /// This is a convenience class, see <see cref="CallstackExporter"/> class.
    /// </remarks>
    public abstract class CallstackStreamExporter : CallstackExporter
    {
        /// <summary>
        /// Exports a Callstack item to text is unsupported therefore throws <see cref="NotSupportedException"/>.
        /// </summary>
        /// <param name="callstacks">A Callstack list.</param>
        /// <param name="parameters">[Optional] Aditional parameters to use.</param>
        /// <returns>Not used.</returns>
        /// <exception cref="NotSupportedException">Always throws this exception.</exception>
        public override string ExportToText(ICallstackList callstacks, IParameters parameters)
        {
            // Stream exporters write binary or XML output only, so asking for text always fails.
            throw new NotSupportedException();
        }
    }
}
