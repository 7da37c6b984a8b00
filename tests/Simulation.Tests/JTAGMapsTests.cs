/*
 * Loads the JTAGMaps plug-in through PluginHost and checks its licence settings, colour options,
 * settings export and import, and chain grid column. Load reads the plug-in assembly from the test
 * output folder. Strings wraps a list as a DXP string list, so export and import can be driven and
 * read. Licence settings reach child tools through process environment variables, which the tests
 * read back with Environment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CSharpPlugin;
using Host;
using Interop;
using JTAGMaps;
using JTAGMaps.Source_Code;
using RT_ClientServerInterface;
using Xunit;

// The host stand-in's client is one static for every plug-in, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Simulation.Tests
{
    public class JTAGMapsTests
    {
        private static JTAGMapsServerModule Load(PluginHost host) =>
            (JTAGMapsServerModule)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "121_JTAGMaps.dll"));

        /// <summary>
        /// Count, item and add calls all act on the given list, so files the module adds appear in
        /// it.
        /// </summary>
        private static DXP.IStrings Strings(List<string> items)
        {
            var strings = HostObject.Create<DXP.IStrings>();
            HostObject.Answer(strings, "GetCount", args => items.Count);
            HostObject.Answer(strings, "GetItem", args => items[(int)args[0]]);
            HostObject.Answer(strings, "Add", args => { items.Add((string)args[0]); return null; });
            return strings;
        }

        [Fact]
        public void StartPassesSavedLicenceServerToChildToolsAndReadsSavedColours()
        {
            var host = new PluginHost();
            var saved = new LicenseConfiguration { LicenseType = LicenseConfiguration.LICENSE_TYPE_SERVER, LicenseServerName = "licences.local", PortNumber = 6000 };
            // Saved before loading, so the module's start-up reads it.
            saved.Save();
            // Colour options are read from keys named by index under JTAGMaps/ColorInformation.
            host.Options.Values["JTAGMaps/ColorInformation/Color.12"] = 0x0080FF;
            host.Options.Values["JTAGMaps/ColorInformation/Color.50"] = 0x000001;

            JTAGMapsServerModule module = Load(host);

            Assert.Equal("JTAGMaps", module.ModuleName);
            Assert.Equal("licences.local", Environment.GetEnvironmentVariable("LSFORCEHOST"));
            Assert.Equal("6000", Environment.GetEnvironmentVariable("LSPORT"));
            // The stored value is expected to give red 255, green 128 and blue 0, so its lowest
            // byte is read as red.
            ImsgColor colour = module.MessageColors.ColorDict[12];
            Assert.Equal(new[] { 255, 128, 0 }, new[] { colour.Red, colour.Green, colour.Blue });
            // The value saved under index 50 does not enter ColorDict.
            Assert.False(module.MessageColors.ColorDict.ContainsKey(50));
        }

        [Fact]
        public void FileLicenceTurnsOffNetworkAndEmptyServerFieldForcesNoHost()
        {
            // A file name alone sets LSERVRC and sets LSFORCEHOST to no_net.
            new LicenseConfiguration { LicenseFileName = "/opt/lic/lservrc" }.SetEnvironmentVariables();
            Assert.Equal("/opt/lic/lservrc", Environment.GetEnvironmentVariable("LSERVRC"));
            Assert.Equal("no_net", Environment.GetEnvironmentVariable("LSFORCEHOST"));

            // Server type with no server name clears LSFORCEHOST and sets LSPORT to 5093.
            new LicenseConfiguration { LicenseType = LicenseConfiguration.LICENSE_TYPE_SERVER }.SetEnvironmentVariables();
            Assert.Null(Environment.GetEnvironmentVariable("LSFORCEHOST"));
            Assert.Equal("5093", Environment.GetEnvironmentVariable("LSPORT"));
        }

        [Fact]
        public void ExportedLicenceSettingsImportIntoTheOpenPageOnly()
        {
            var host = new PluginHost();
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var clientApi = HostObject.Create<IClientAPI_Interface>();
            // Exports go to the folder the client API names, so it is answered before Load.
            HostObject.Answer(clientApi, "SpecialFolder_ExportPreferences", folder);
            HostObject.Answer(host.Client, "GetClientAPI", clientApi);
            JTAGMapsServerModule module = Load(host);
            module.LicenseConfig.LicenseFileName = "/opt/lic/lservrc";
            module.LicenseConfig.HidePlusFeatures = true;

            var files = new List<string>();
            // Export writes one JSON file for the licence settings into that folder.
            module.LicenseConfigurationDataManager.SaveSettingsToFiles(Strings(files));
            Assert.Equal(new[] { Path.Combine(folder, "JTAGMaps_LicenseConfig.json") }, files);

            var withoutPage = new LicenseConfigurationDataManager(new LicenseConfiguration());
            // With no licence page open, loading leaves the configuration unchanged, so the file
            // name stays empty.
            withoutPage.LoadSettingsFromFiles(Strings(files), folder);
            Assert.Equal(string.Empty, withoutPage.CurrentLicenseConfig.LicenseFileName);

            using (var page = new ConfigureLicenseForm())
            {
                var manager = new LicenseConfigurationDataManager(new LicenseConfiguration());
                // The file with the other name is skipped, and the matching file's settings land
                // in the open page's configuration.
                manager.LoadSettingsFromFiles(Strings(new List<string> { "/elsewhere/other.json", files[0] }), folder);
                Assert.Equal("/opt/lic/lservrc", page.LicenseConfiguration.LicenseFileName);
                Assert.True(page.LicenseConfiguration.HidePlusFeatures);
            }
            // Disposing the page clears the instance that loading writes into.
            Assert.Null(ConfigureLicenseForm.GetInstance());
        }

        [Fact]
        public void ChainMapColumnsScaleWithDpiAndHoldOnlyChainCells()
        {
            var column = new ChainDataGridViewImageColumn(144);
            // A DPI argument of 144 gives a width of 108.
            Assert.Equal(108, column.Width);
            // Only chain cells are accepted as the cell template; a plain image cell throws.
            Assert.Throws<ArgumentException>(() => column.CellTemplate = new DataGridViewImageCell());

            var chain = new ChainInformation { TapNr = 1 };
            chain.AppendDevice("U1", "0x1", "BGA", "Maker", "FPGA", "u1.bsd", true, null, null);
            chain.AppendDevice("U2", "0x2", "QFP", "Maker", "CPU", "u2.bsd", false, null, null);
            // Devices are kept in the order they were appended.
            Assert.Equal(new[] { "U1", "U2" }, chain.DeviceInfoList.ConvertAll(d => d.DeviceName));
        }
    }
}
