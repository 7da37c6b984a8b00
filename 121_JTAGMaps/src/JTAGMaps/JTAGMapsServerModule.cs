using DXP;
using JTAGMaps.Source_Code;

namespace JTAGMaps
{
    /// <summary>
    /// The JTAGMaps server: on start it reads the licence source and passes it to the JTAG tools
    /// it starts through the environment, and reads the message colours.
    /// </summary>
    public class JTAGMapsServerModule : ServerModule
    {
        public JTAGMapsServerModule(IClient client) : base(client, "JTAGMaps")
        {
            LicenseConfig = new LicenseConfiguration();
            LicenseConfig.Load();
            LicenseConfig.SetEnvironmentVariables();
            LicenseConfigurationDataManager = new LicenseConfigurationDataManager(LicenseConfig);
            MessageColors = new ImsgColors();
            MessageColors.LoadImsgColors();
        }

        public LicenseConfiguration LicenseConfig { get; }

        /// <summary>
        /// Exports and imports the licence settings with the host's preferences.
        /// </summary>
        internal LicenseConfigurationDataManager LicenseConfigurationDataManager { get; }

        public ImsgColors MessageColors { get; }

        protected override RT_ClientServerInterface.IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            return null;
        }
    }
}
