/*
 * Reads and writes string values in the client's "InteractiveProperties" options store, addressed
 * by section and parameter name.
 */
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using DXP;
using Melnotro.Edp.Classes.Utils;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    /// <summary>
    /// Provides an implementation for settings.
    /// </summary>
    internal class SettingsService : ISettingsService
    {
        /// <summary>
        /// The options manager and reader are obtained first. Their releasers are disposed in
        /// reverse order when the method returns, after ReadString has produced the value. Null is
        /// passed as the default value.
        /// </summary>
        public string ReadSection(string sectionName, string parameterName)
        {
            var optionManager = GlobalVars.Client.GetOptionsManager();
            var optionReader = optionManager.GetOptionsReader("InteractiveProperties", null);
            using var optionManagerReleaser = new ComObjectReleaser(optionManager);
            using var optionReaderReleaser = new ComObjectReleaser(optionReader);
            return optionReader.ReadString(sectionName, parameterName, null);
        }

        /// <summary>
        /// Writes through a writer for the same "InteractiveProperties" store. Both releasers are
        /// disposed after WriteString returns.
        /// </summary>
        public void WriteSection(string sectionName, string parameterName, string parameterValue)
        {
            var optionManager = GlobalVars.Client.GetOptionsManager();
            var optionWriter = optionManager.GetOptionsWriter("InteractiveProperties");
            using var optionManagerReleaser = new ComObjectReleaser(optionManager);
            using var optionWriterReleaser = new ComObjectReleaser(optionWriter);
            optionWriter.WriteString(sectionName, parameterName, parameterValue);
        }
    }
}
