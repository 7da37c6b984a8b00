/*
 * Checks that the configuration store reads and writes its settings in an XML file at the store's
 * FilePath. The three tests cover three things: an older file with only some elements loads with
 * the missing settings filled in, saved settings come back through a fresh store, and passwords
 * are stored encrypted while a plain one still loads. The assembly attribute turns off xUnit's
 * parallel runs for every test in this assembly, so no two tests write the same file at once.
 */
using System.IO;
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.ConfigurationStore.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelsaRix.Tests
{
    public class ConfigurationStoreTests
    {
        /// <summary>
        /// Builds a file with only UrlApi and ActiveTemplate and checks what loading derives from
        /// it. ActiveTemplate fills both BomTemplate and CatalogTemplate, and the absent elements
        /// take defaults: MultiLevelBOM and thumbnails on.
        /// </summary>
        [Fact]
        public void OlderFileLoadsActiveTemplateAndDefaults()
        {
            var store = new ConfigurationStore<ConfigurationModelInventor>();
            // The folder of FilePath may not exist yet, and WriteAllText fails without it.
            Directory.CreateDirectory(Path.GetDirectoryName(store.FilePath));
            File.WriteAllText(store.FilePath,
                "<BoMImportConfiguration><UrlApi>http://127.0.0.1:1/</UrlApi><ActiveTemplate>Parts</ActiveTemplate></BoMImportConfiguration>");

            var configuration = store.GetConfiguration();

            Assert.Equal("Parts", configuration.BomTemplate);
            Assert.Equal("Parts", configuration.CatalogTemplate);
            Assert.Equal(EBOMType.MultiLevelBOM, configuration.BOMtype);
            Assert.True(configuration.SendThumbnails);
        }

        [Fact]
        public void SavedSettingsLoadBack()
        {
            var store = new ConfigurationStore<ConfigurationModelSolidEdge>();
            var configuration = new ConfigurationModelSolidEdge { UserLogin = "a@example.com", BOMtype = EBOMType.PartList };
            configuration.SelsaRixCatalog = new NameValuePair<string>("Resistors", "42");

            store.SaveConfiguration(configuration);
            // A second store instance is used, so the asserted values come from the file and not
            // from the first store object.
            var loaded = new ConfigurationStore<ConfigurationModelSolidEdge>().GetConfiguration();

            Assert.Equal("a@example.com", loaded.UserLogin);
            Assert.Equal(EBOMType.PartList, loaded.BOMtype);
            Assert.Equal("42", loaded.SelsaRixCatalog.Value);
        }

        [Fact]
        public void PasswordsAreSavedEncryptedAndOneSavedPlainStillLoads()
        {
            var store = new ConfigurationStore<ConfigurationModelSolidWorksAddIn>();
            store.SaveConfiguration(new ConfigurationModelSolidWorksAddIn { VaultLogin = "a@example.com", VaultPassword = "vaultpw1", UserPassword = "userpw1" });

            // The raw file text must not hold either password as written.
            Assert.DoesNotContain("vaultpw1", File.ReadAllText(store.FilePath));
            Assert.DoesNotContain("userpw1", File.ReadAllText(store.FilePath));
            var loaded = new ConfigurationStore<ConfigurationModelSolidWorksAddIn>().GetConfiguration();
            Assert.Equal("vaultpw1", loaded.VaultPassword);
            Assert.Equal("userpw1", loaded.UserPassword);

            // Overwrites the file with an unencrypted VaultPassword element, and checks that
            // loading still returns it as given.
            File.WriteAllText(store.FilePath, "<BoMImportConfiguration><VaultPassword>vaultpw1</VaultPassword></BoMImportConfiguration>");
            Assert.Equal("vaultpw1", store.GetConfiguration().VaultPassword);
        }
    }
}
