/*
 * Adapts the host's options reader to IServerPreferencesReader so dialog code does not depend on
 * the host type. Each typed read passes the section, value name and default straight through and
 * returns the host's result as is.
 */
using Melnotro.ProjectDialogs.Interfaces;

namespace Melnotro.ProjectDialogs.X2
{
    internal class OptionsReaderWrapper : IServerPreferencesReader
    {
        /// <summary>
        /// Supplied once at construction and not checked for null here, so a null reader fails on
        /// the first read.
        /// </summary>
        private readonly RT_ClientServerInterface.IOptionsReader reader;

        public OptionsReaderWrapper(RT_ClientServerInterface.IOptionsReader reader)
        {
            this.reader = reader;
        }

        public bool ReadBoolean(string argSectionName, string argValueName, bool argDefaultValue)
        {
            return reader.ReadBoolean(argSectionName, argValueName, argDefaultValue);
        }

        public double ReadDouble(string argSectionName, string argValueName, double argDefaultValue)
        {
            return reader.ReadDouble(argSectionName, argValueName, argDefaultValue);
        }

        public int ReadInteger(string argSectionName, string argValueName, int argDefaultValue)
        {
            return reader.ReadInteger(argSectionName, argValueName, argDefaultValue);
        }

        public string ReadString(string argSectionName, string argValueName, string argDefaultValue)
        {
            return reader.ReadString(argSectionName, argValueName, argDefaultValue);
        }
    }
}
