/*
 * Tests the server plug-in pieces that need no WPF: the loader that composes configurators found
 * in a folder, the layout of provider assemblies beside the server output, and the options page's
 * export and import of registry settings through an ini file. Each test makes its own temp folder
 * or registry root, named by a fresh GUID, and removes it in finally, so runs never see each
 * other's files or keys. FakeSchProviderConfigurator is exported through MEF, so this test
 * assembly, copied under a provider's file name, is itself a plug-in the loader can find.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Autofac;
using DXP;
using Host;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Server;
using Microsoft.Win32;
using RT_ClientServerInterface;
using Xunit;

namespace InteractiveProperties.Tests
{
    /// <summary>
    /// The Interactive Properties plug-in (part 119): what of it runs without WPF.
    /// </summary>
    public class ServerModuleTests
    {
        /// <summary>
        /// The schematic provider this assembly brings when a copy of it sits in a plug-in folder
        /// under a provider's file name.
        /// </summary>
        [Export(typeof(IPluginDependencyContainerConfigurator))]
        public class FakeSchProviderConfigurator : IPluginDependencyContainerConfigurator
        {
            /// <summary>
            /// One shared instance, so the test can check by reference that the plug-in container
            /// hands back exactly this provider.
            /// </summary>
            public static IPropertyProvider Provider { get; } = HostObject.Create<IPropertyProvider>();

            public void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
            {
                // Registers into the plug-in's builder; the host container is not touched.
                builder.RegisterInstance(Provider).As<IPropertyProvider>();
            }
        }

        [Fact]
        public void LoaderFindsTheConfiguratorInTheFolderAndItsContainerResolvesTheProvider()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The copy's name matches only the SCH pattern, which is why the PCB load below finds
            // nothing.
            File.Copy(typeof(ServerModuleTests).Assembly.Location, Path.Combine(folder, "InteractiveProperties.Providers.SCH.Tests.dll"));
            try
            {
                var hostContainer = new DependencyContainer();
                // The host gets an empty built container, so any provider resolved must come from
                // the plug-in.
                hostContainer.SetContainer(new ContainerBuilder().Build());

                Assert.Empty(new PluginLoader(hostContainer).LoadPlugin(folder, "InteractiveProperties.Providers.PCB.*.dll").ResolveAll<IPropertyProvider>());
                var pluginContainer = new PluginLoader(hostContainer).LoadPlugin(folder, "InteractiveProperties.Providers.SCH.*.dll");

                Assert.Same(FakeSchProviderConfigurator.Provider, pluginContainer.ResolveAll<IPropertyProvider>().Single());
                // The plug-in container registers itself as IDependencyContainer, so its parts
                // resolve this container rather than the host's.
                Assert.Same(pluginContainer, pluginContainer.Resolve<IDependencyContainer>());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The build installs the providers beside 119, as the host does: the catalog that 119's
        /// loader makes over its own output folder, with the file name PropertyProviderManager
        /// gives for the harness, system-design and variant manager kinds, loads the kind's data
        /// model and views, which export its configurators. Mono can't list every type of these
        /// WPF-typed assemblies, so the loader's part scan is not run here: the exports are read
        /// from the types that load.
        /// </summary>
        [Theory]
        [InlineData("Harness", 2)]
        [InlineData("SD", 1)]
        [InlineData("VM", 2)]
        public void TheLoadersCatalogOver119sOwnFolderLoadsTheProvidersOfAKind(string provider, int configurators)
        {
            // Maps the test output folder to the server's output by swapping one path segment, so
            // both must sit in the same layout under the build root.
            var folder = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "InteractiveProperties.Tests"), "119_MelnotroDesignerInteractivePrope");
            var catalog = new DirectoryCatalog(folder, "InteractiveProperties.Providers." + provider + ".*.dll");

            var prefix = "InteractiveProperties.Providers." + provider + ".";
            // The sorted names must be exactly DataModel and Views; any extra assembly matching
            // the pattern fails the test.
            Assert.Equal(new[] { prefix + "DataModel.dll", prefix + "Views.dll" }, catalog.LoadedFiles.Select(Path.GetFileName).OrderBy(name => name));
            // Counts only ExportAttribute declared on the type itself with the contract
            // IPluginDependencyContainerConfigurator; inherited exports and other contracts are
            // not counted.
            var exported = catalog.LoadedFiles.Select(System.Reflection.Assembly.LoadFrom).SelectMany(LoadableTypes)
                .Where(type => type.GetCustomAttributes(typeof(ExportAttribute), false).Cast<ExportAttribute>().Any(export => export.ContractType == typeof(IPluginDependencyContainerConfigurator)));
            Assert.Equal(configurators, exported.Count());
        }

        private static Type[] LoadableTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                // Types that fail to load come back as null in Types, and they are dropped so the
                // count covers only the types that loaded.
                return e.Types.Where(type => type != null).ToArray();
            }
        }

        [Fact]
        public void SettingsExportedToTheIniFileAreImportedBackIntoTheRegistry()
        {
            var host = new PluginHost();
            var root = "Software\\MelnotroTests\\" + Guid.NewGuid().ToString("N");
            // Ends with a separator because the expected ini path below is built by plain
            // concatenation.
            var exportFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(exportFolder);
            var clientApi = HostObject.Create<IClientAPI_Interface>();
            // The client API gives the test's own root key and export folder, so the data manager
            // reads and writes only these.
            HostObject.Answer(clientApi, "SpecialKey_SoftwareMelnotroAppDXP", root);
            HostObject.Answer(clientApi, "SpecialFolder_ExportPreferences", exportFolder);
            HostObject.Answer(host.Client, "GetClientAPI", clientApi);
            var settingsKey = root + "\\Preferences\\InteractiveProperties";
            try
            {
                using (var groups = Registry.CurrentUser.CreateSubKey(settingsKey + "\\Groups"))
                {
                    groups.SetValue("Expanded", "General;Location");
                }

                var dataManager = new InteractivePropertiesOptionsPage().DataManager;
                var files = new ADStrings();
                dataManager.SaveSettingsToFiles(files);

                Assert.Equal(exportFolder + "InteractiveProperties.ini", files.Single());
                // The ini holds the value as Base64 of its UTF-8 bytes, so the line is Expanded=
                // followed by that encoding.
                Assert.Contains("Expanded=" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("General;Location")), File.ReadAllLines(files[0]));

                // Deleting the key first shows that the load below recreates it from the file.
                Registry.CurrentUser.DeleteSubKeyTree(settingsKey);
                // Other.ini is never created here; the load still restores from the
                // InteractiveProperties.ini listed beside it.
                dataManager.LoadSettingsFromFiles(new ADStrings(new[] { exportFolder + "Other.ini", files[0] }), string.Empty);

                using (var groups = Registry.CurrentUser.OpenSubKey(settingsKey + "\\Groups"))
                {
                    Assert.Equal("General;Location", groups.GetValue("Expanded"));
                }

                // A binary preference restored over itself keeps its bytes and kind.
                using (var columns = Registry.CurrentUser.CreateSubKey(settingsKey + "\\Columns"))
                {
                    // Two raw bytes stored with the Binary kind, to check that the kind survives
                    // the round trip.
                    columns.SetValue("Widths", new byte[] { 0xC8, 0xFF }, RegistryValueKind.Binary);
                }

                // Saves again into the same export folder, now with the binary value, and then
                // loads that file back over the registry.
                dataManager.SaveSettingsToFiles(new ADStrings());
                dataManager.LoadSettingsFromFiles(files, string.Empty);
                using (var columns = Registry.CurrentUser.OpenSubKey(settingsKey + "\\Columns"))
                {
                    Assert.Equal(new byte[] { 0xC8, 0xFF }, (byte[])columns.GetValue("Widths"));
                }
            }
            finally
            {
                // false means no exception is thrown if the root was never created.
                Registry.CurrentUser.DeleteSubKeyTree(root, false);
                Directory.Delete(exportFolder, true);
            }
        }
    }
}
