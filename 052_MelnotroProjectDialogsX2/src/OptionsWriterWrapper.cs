/*
 * Adapts the host's options writer to IServerPreferencesWriter. Each typed write forwards the
 * section, value name and value unchanged, with no buffering, validation or conversion of its own.
 */
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.X2
{
    internal class OptionsWriterWrapper : IServerPreferencesWriter
    {
        /// <summary>
        /// The wrapped host writer, fixed at construction; DefaultsProvider builds it for the
        /// workspace manager server name.
        /// </summary>
        private readonly RT_ClientServerInterface.IOptionsWriter writer;
        public OptionsWriterWrapper(RT_ClientServerInterface.IOptionsWriter writer)
        {
            this.writer = writer;
        }

        public void WriteBoolean(string argSectionName, string argValueName, bool argValue)
        {
            writer.WriteBoolean(argSectionName, argValueName, argValue);
        }

        public void WriteDouble(string argSectionName, string argValueName, double argValue)
        {
            writer.WriteDouble(argSectionName, argValueName, argValue);
        }

        public void WriteInteger(string argSectionName, string argValueName, int argValue)
        {
            writer.WriteInteger(argSectionName, argValueName, argValue);
        }

        public void WriteString(string argSectionName, string argValueName, string argValue)
        {
            writer.WriteString(argSectionName, argValueName, argValue);
        }
    }
}
