/*
 * Runs the GalroZo plug-in's process lines and its importer classes against the API server from
 * ApiServerFixture, with host objects whose methods are answered per test. The constructor signs
 * in, writes the token cache, loads the plug-in and points the focused workspace at a schematic
 * library holding two parts; it also clears the saved catalog choice. Part, Parameter, Symbol,
 * Iterator and Sheet build the host objects the plug-in reads. The tests then check what reached
 * the server and which messages the plug-in showed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalroZo.Source_Code;
using GalroZo.Source_Code.Commands;
using GalroZo.Source_Code.InfoReader;
using GalroZo.Source_Code.Models;
using Host;
using Interop;
using Newtonsoft.Json.Linq;
using RT_ClientServerInterface;
using RT_Workspace;
using Rt_Schematic;
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.GarmeTia;
using SelsaRix.UI;
using Xunit;

namespace SelsaRix.Tests
{
    /// <summary>
    /// The GalroZo plug-in loaded by the host stand-in, its commands run as process lines against
    /// the API replacement, on a focused library document with two parts.
    /// </summary>
    public class GalroZoTests : IClassFixture<ApiServerFixture>
    {
        /// <summary>
        /// One host per test instance, since xUnit builds a new instance of the class for each
        /// test.
        /// </summary>
        private readonly PluginHost _host = new PluginHost();
        private readonly IDocument _document = HostObject.Create<IDocument>();
        private readonly IProject _project = HostObject.Create<IProject>();
        private readonly SelsaRixWebService _api;

        /// <summary>
        /// The order matters: the token cache must exist before the plug-in is loaded and run, and
        /// the workspace answers must be set before any command asks the client for the focused
        /// document.
        /// </summary>
        public GalroZoTests(ApiServerFixture fixture)
        {
            _api = WebServiceTests.SignedIn();
            CacheToken(_api);
            _host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "126_GalroZo.dll"));

            var workspace = HostObject.Create<IDXPWorkSpace>();
            HostObject.Answer(_host.Client, "GetDXPWorkspace", workspace);
            HostObject.Answer(workspace, "DM_FocusedDocument", _document);
            HostObject.Answer(workspace, "DM_FocusedProject", _project);
            HostObject.Answer(_project, "DM_ProjectFileName", "Board.PrjPcb");
            HostObject.Answer(_document, "DM_DocumentKind", "SCHLIB");
            HostObject.Answer(_document, "DM_FileName", "Passives.SchLib");
            HostObject.Answer(_document, "DM_DocumentID", "doc-" + Guid.NewGuid().ToString("N"));
            // Two parts, so DM_ComponentCount is 2 and DM_Components returns parts[0] or parts[1]
            // by the index argument.
            var parts = new[] { Part("RES-10K", "10k"), Part("CAP-100N", "100n") };
            HostObject.Answer(_document, "DM_ComponentCount", parts.Length);
            HostObject.Answer(_document, "DM_Components", args => parts[(int)args[0]]);
            // Messages collects across tests, so it is cleared to let each test check only its own
            // messages.
            UIHelper.Messages.Clear();

            var store = new ConfigurationStore<ConfigurationModelMelnotro>();
            var configuration = store.GetConfiguration();
            // A default pair clears any catalog saved by an earlier test, so each test starts
            // without a chosen catalog.
            configuration.SelsaRixCatalog = default(NameValuePair<string>);
            store.SaveConfiguration(configuration);
        }

        // Under Mono the token cache's Windows file ACL is not implemented, so the cache is written
        // here as SaveTokenInTemp writes it: the token, then its expiry.
        private static void CacheToken(SelsaRixWebService api)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SelsaRix");
            Directory.CreateDirectory(folder);
            // The file is named by the login run through Base64Encode; it holds two lines, the
            // token and then its expiry as an ISO 8601 string.
            File.WriteAllLines(Path.Combine(folder, api.Login.Base64Encode()),
                new[] { api.Token, SelsaRix.GarmeTia.Utils.ConvertDateTimeToISO8601String(api.TokenExparationTime) });
        }

        /// <summary>
        /// A library part with a Value parameter and, only when manufacturerPartNumber is given, an
        /// MPN parameter.
        /// </summary>
        private static IComponent Part(string libraryReference, string value, string manufacturerPartNumber = null)
        {
            var part = HostObject.Create<IComponent>();
            // Parameter returns null for a null value, and Where drops it, so a part without an
            // MPN has one parameter and a count of 1.
            var parameters = new[] { Parameter("Value", value), Parameter("MPN", manufacturerPartNumber) }.Where(p => p != null).ToArray();
            HostObject.Answer(part, "DM_LibraryReference", libraryReference);
            HostObject.Answer(part, "DM_SourceLibraryName", "Passives.SchLib");
            HostObject.Answer(part, "DM_ParameterCount", parameters.Length);
            HostObject.Answer(part, "DM_Parameters", args => parameters[(int)args[0]]);
            return part;
        }

        private static IParameter Parameter(string name, string value)
        {
            if (value == null)
                return null;
            var parameter = HostObject.Create<IParameter>();
            HostObject.Answer(parameter, "DM_Name", name);
            HostObject.Answer(parameter, "DM_Value", value);
            return parameter;
        }

        [Fact]
        public void CreateCatalogLineSendsTheDocumentsPartsThenUpdatesThatCatalog()
        {
            _host.Run("GalroZo:CreateCatalog");
            // Run twice: the first run must create the catalog and the second must update it,
            // which both messages below check.
            _host.Run("GalroZo:CreateCatalog");

            // Single also proves the second run added no second catalog named Passives.SchLib.
            var catalog = _api.GetCatalogList().Single(c => c.Name == "Passives.SchLib");
            Assert.Equal(catalog.Id, _api.GetCatalogListByPartNumber("RES-10K").Single().Id);
            Assert.Equal(catalog.Id, _api.GetCatalogListByPartNumber("CAP-100N").Single().Id);
            Assert.Contains("Catalog successfully created", UIHelper.Messages);
            Assert.Contains("Catalog successfully updated", UIHelper.Messages);
        }

        [Fact]
        public void GenPartNumberLineWritesEachNewComponentsNumberIntoItsParametersAndKeepsAnExistingOne()
        {
            // A fresh number per run, so the lookup by part number cannot match rows left by
            // earlier runs.
            string kept = "KEPT-" + Guid.NewGuid().ToString("N");
            var catalog = _api.ImportPartCatalog(new JObject { ["name"] = "Boards", ["sourceProduct"] = "Melnotro", ["sourceId"] = "boards-1",
                ["items"] = new JArray(new JObject { ["name"] = "IND-10U", ["partNumber"] = kept }) }.ToString()).Single();
            var store = new ConfigurationStore<ConfigurationModelMelnotro>();
            var configuration = store.GetConfiguration();
            // Saving the Boards catalog as the chosen one makes GenPartNumber draw its numbers
            // from Boards.
            configuration.SelsaRixCatalog = new NameValuePair<string>(catalog.Name, catalog.Id);
            store.SaveConfiguration(configuration);
            var numbered = Part("IND-10U", "10u");
            // These answers replace the ones Part set, so the numbered part exposes only its Part
            // Number parameter.
            HostObject.Answer(numbered, "DM_ParameterCount", 1);
            HostObject.Answer(numbered, "DM_Parameters", Parameter("Part Number", kept));
            var parts = new[] { Part("RES-4K7", "4k7"), Part("CAP-1U", "1u"), numbered };
            HostObject.Answer(_document, "DM_ComponentCount", parts.Length);
            HostObject.Answer(_document, "DM_Components", args => parts[(int)args[0]]);
            HostObject.Answer(_project, "DM_CurrentProjectVariant", null);
            // One list per part; Symbol adds to it whatever parameter the plug-in creates on that
            // part's symbol.
            var parameters = parts.Select(p => new List<ISch_BasicContainer>()).ToArray();
            var symbols = parts.Select((p, i) => Symbol(p.DM_LibraryReference(), parameters[i])).ToArray();
            var schematic = HostObject.Create<ISch_Sheet>();
            HostObject.Answer(schematic, "SchIterator_Create", args => Iterator(symbols));
            // The plug-in reaches the schematic through this global server, so it is replaced
            // before the run.
            SCH.GlobalVars.SchServer = HostObject.Create<ISch_ServerInterface>();
            HostObject.Answer(SCH.GlobalVars.SchServer, "GetSchDocumentByPath", schematic);

            _host.Run("GalroZo:GenPartNumber");

            // The kept part draws Boards-00003, then is found in the catalog by its own number and skipped: the draw stays unused.
            Assert.Equal(new[] { "Boards-00001", "Boards-00002" },
                parameters.Take(2).Select(list => list.Cast<ISch_Parameter>().Single(p => p.GetState_Name() == "Part Number").GetState_Text()));
            // No parameter was added to the kept part's symbol, so its existing number stands.
            Assert.Empty(parameters[2]);
            // The drawn numbers are also registered in the chosen catalog on the server.
            Assert.Equal(catalog.Id, _api.GetCatalogListByPartNumber("Boards-00002").Single().Id);
        }

        // The CreateBOM line stops under Mono at its WPF confirmation (BomExportMessage); what it runs
        // once that is confirmed runs here: the importer on the document's assembly entity.
        [Fact]
        public void BomImportMergesRepeatedPartsSkipsPartsWithoutPartNumberAndLinksTheCatalog()
        {
            var configuration = BomConfiguration();
            // Two RES-10K parts share the MPN RC0603-10K; CAP-100N gets no MPN parameter.
            var sheet = Sheet("Main.SchDoc", new[] { Part("RES-10K", "10k", "RC0603-10K"), Part("RES-10K", "10k", "RC0603-10K"), Part("CAP-100N", "100n", null) },
                Symbol("RES-10K"), Symbol("CAP-100N"));
            int skipped = 0;
            // The entity's callback counts the parts it skips for lacking a part number.
            var importer = new UIImporter(0, configuration, new MelnotroSerializerContext(),
                _ => new[] { new MelnotroAssemblyEntity(configuration, () => skipped++, sheet) });

            // Zero before the import, so the final count of 1 shows exactly one BOM was added.
            Assert.Equal(0, importer.GetBOMDocumentsCountByPartNumber("Main.SchDoc-Parts"));
            Assert.True(importer.Import());

            var bom = _api.GetBOMDocumentsByPartNumber("Main.SchDoc-Parts").Single();
            var stored = JObject.Parse(_api.GetBOMDocumentJSON(bom.Id));
            var line = stored["items"].Single();
            Assert.Equal("RC0603-10K", (string)line["name"]);
            // The two RES-10K parts merge into one line of quantity 2, and the CAP-100N without an
            // MPN is dropped, counted once in skipped.
            Assert.Equal(2, (int)line["quantity"]);
            Assert.Equal(1, skipped);
            // The BOM's inventoryId must be the one catalog that lists RC0603-10K.
            Assert.Equal(_api.GetCatalogListByPartNumber("RC0603-10K").Single().Id, (string)stored["inventoryId"]);
            Assert.Equal(1, importer.GetBOMDocumentsCountByPartNumber("Main.SchDoc-Parts"));
        }

        // A part number held by two catalogs is sent to none, so the BOM goes up without a catalog.
        [Fact]
        public void BomImportWhosePartsAreInTwoCatalogsSucceedsWithoutSendingACatalog()
        {
            // Two catalogs list the same part number RC0402-1K, so no single catalog can be chosen
            // for it.
            foreach (var library in new[] { "Lib-A", "Lib-B" })
                _api.ImportPartCatalog(new JObject { ["name"] = library, ["sourceProduct"] = "Melnotro", ["sourceId"] = library,
                    ["items"] = new JArray(new JObject { ["name"] = "RC0402-1K", ["partNumber"] = "RC0402-1K" }) }.ToString());
            var configuration = BomConfiguration();
            var sheet = Sheet("Power.SchDoc", new[] { Part("RES-1K", "1k", "RC0402-1K") }, Symbol("RES-1K"));
            var importer = new UIImporter(0, configuration, new MelnotroSerializerContext(),
                _ => new[] { new MelnotroAssemblyEntity(configuration, () => { }, sheet) });

            Assert.True(importer.Import());

            Assert.Equal(importer.ImportedDocuments.Single().Id, _api.GetBOMDocumentsByPartNumber("Power.SchDoc-Parts").Single().Id);
            // Both catalogs still hold the number; the import left them as they were.
            Assert.Equal(2, _api.GetCatalogListByPartNumber("RC0402-1K").Count);
        }

        [Fact]
        public void PropertiesOfferedAreTheBomOutputersVisibleColumnsOfTheBomsParts()
        {
            var outputer = HostObject.Create<IOutputer>();
            HostObject.Answer(outputer, "DM_ParameterCount", 1);
            // VisibleOrder names four columns: Comment, Designator, Value and Supplier Part Number
            // 1.
            HostObject.Answer(outputer, "DM_Parameters", Parameter("VisibleOrder", "Comment=1,Designator=2,Value=3,Supplier Part Number 1=4"));
            HostObject.Answer(_project, "DM_Outputers", outputer);
            HostObject.Answer(_project, "DM_CurrentProjectVariant", null);
            var noBom = HostObject.Create<IComponent>();
            // A part marked NoBOM, whose only parameter is Supplier Part Number 1.
            HostObject.Answer(noBom, "DM_ComponentKind", TComponentKind.eComponentKind_Standard_NoBOM);
            HostObject.Answer(noBom, "DM_ParameterCount", 1);
            HostObject.Answer(noBom, "DM_Parameters", Parameter("Supplier Part Number 1", "SUP-1"));
            var placed = new[] { Part("RES-10K", "10k", "RC0603-10K"), noBom };
            var sheet = HostObject.Create<IDocument>();
            HostObject.Answer(sheet, "DM_DocumentKind", "SCH");
            HostObject.Answer(sheet, "DM_ComponentCount", placed.Length);
            HostObject.Answer(sheet, "DM_Components", args => placed[(int)args[0]]);
            HostObject.Answer(sheet, "DM_ParameterCount", 1);
            HostObject.Answer(sheet, "DM_Parameters", Parameter("Comment", "Main sheet"));
            HostObject.Answer(_project, "DM_PhysicalDocumentCount", 1);
            HostObject.Answer(_project, "DM_PhysicalDocuments", sheet);

            // includeLibRef adds the Library Reference (Default) entry to the result.
            var offered = new PropertiesExtractor().GetProperties(_project, includeLibRef: true);

            // Supplier Part Number 1 is visible in the outputer but is carried only by the NoBOM
            // part, so it is not offered.
            Assert.Equal(new[] { "Comment", "Designator", "Library Reference (Default)", "Value" }, offered);
        }

        // A placed part whose library reference has no symbol on the loaded sheets is still listed.
        [Fact]
        public void BomPartWithoutASchematicSymbolIsStillAnItem()
        {
            // The sheet is built with no symbols, yet the part must still become one item.
            var entity = new MelnotroAssemblyEntity(BomConfiguration(), () => { }, Sheet("Power.SchDoc", new[] { Part("RES-1K", "1k", "RC0402-1K") }));

            Assert.Single(entity.Items);
        }

        /// <summary>
        /// Reads the stored settings, then sets MPN as the part number property and the plain BOM
        /// type.
        /// </summary>
        private static ConfigurationModelMelnotro BomConfiguration()
        {
            var configuration = new ConfigurationStore<ConfigurationModelMelnotro>().GetConfiguration();
            configuration.PartNumberProperty = "MPN";
            configuration.BOMtype = EBOMType.BOM;
            return configuration;
        }

        // A schematic sheet of the given placed parts whose loaded document holds the given symbols, read as the BOM's document.
        private static DocumentInfoReader Sheet(string fileName, IComponent[] placed, params ISch_BasicContainer[] symbols)
        {
            var project = HostObject.Create<IProject>();
            HostObject.Answer(project, "DM_CurrentProjectVariant", null);
            var sheet = HostObject.Create<IDocument>();
            HostObject.Answer(sheet, "DM_FileName", fileName);
            HostObject.Answer(sheet, "DM_DocumentID", "sheet-" + Guid.NewGuid().ToString("N"));
            HostObject.Answer(sheet, "DM_ComponentCount", placed.Length);
            HostObject.Answer(sheet, "DM_Components", args => placed[(int)args[0]]);
            var schematic = HostObject.Create<ISch_Sheet>();
            HostObject.Answer(schematic, "SchIterator_Create", args => Iterator(symbols));
            SCH.GlobalVars.SchServer = HostObject.Create<ISch_ServerInterface>();
            HostObject.Answer(SCH.GlobalVars.SchServer, "GetSchDocumentByPath", schematic);
            return new DocumentInfoReader(sheet, project);
        }

        /// <summary>
        /// An iterator over a fixed set. With two objects: FirstSchObject gives objects[0] and sets
        /// next to 1, NextSchObject gives objects[1] and then null. On an empty set both return
        /// null, and FirstSchObject restarts the walk.
        /// </summary>
        private static ISch_Iterator Iterator(params ISch_BasicContainer[] objects)
        {
            var iterator = HostObject.Create<ISch_Iterator>();
            int next = 0;
            HostObject.Answer(iterator, "FirstSchObject", args => { next = 1; return objects.FirstOrDefault(); });
            HostObject.Answer(iterator, "NextSchObject", args => next < objects.Length ? objects[next++] : null);
            return iterator;
        }

        // A placed symbol; the parameters added to it are kept in the given list.
        private static ISch_Component Symbol(string libraryReference, List<ISch_BasicContainer> parameters = null)
        {
            parameters = parameters ?? new List<ISch_BasicContainer>();
            var symbol = HostObject.Create<ISch_Component>();
            HostObject.Answer(symbol, "GetState_LibReference", libraryReference);
            // Each iterator copies the list as it is at that moment, so parameters added later
            // show up only in iterators created afterwards.
            HostObject.Answer(symbol, "SchIterator_Create", args => Iterator(parameters.ToArray()));
            // A newly created parameter is recorded in the list and returned, which is how the
            // GenPartNumber test reads the number written to each symbol.
            HostObject.Answer(symbol, "AddSchParameter", args =>
            {
                var parameter = HostObject.Create<ISch_Parameter>();
                parameters.Add(parameter);
                return parameter;
            });
            return symbol;
        }

        [Fact]
        public void GenericImporterPushesTheSerializedBomAndKeepsItsId()
        {
            // The serializer lambda supplies the BOM JSON, so Import only pushes it to the server.
            var importer = new SelsaRix.Importer.Importer<ConfigurationModelMelnotro>(configuration =>
                new JObject { ["name"] = "Panel-Parts", ["sourceProduct"] = "Melnotro", ["sourceId"] = "panel-1", ["bomPartNumber"] = "Panel-Parts" }.ToString());

            Assert.True(importer.Import());

            // Item2 of the imported pair is the server's id of the BOM just pushed.
            Assert.Equal(_api.GetBOMDocumentsByPartNumber("Panel-Parts").Single().Id, importer.ImportedIds.Single().Item2);
        }

        [Fact]
        public void CatalogAndPartNumberCommandsAreOfferedOnlyForTheirDocumentKinds()
        {
            string parameters = "", caption = "", image = "";
            // Both flags start true, so a false afterwards can only come from the GetState
            // methods.
            bool catalogEnabled = true, partNumberEnabled = true, isChecked = false, visible = true;

            // The focused document is the SCHLIB set in the constructor: catalog creation is
            // enabled for it and part-number generation is not.
            new Commands().GetState_CreateCatalog(null, ref parameters, ref catalogEnabled, ref isChecked, ref visible, ref caption, ref image);
            new Commands().GetState_GeneratePartNumber(null, ref parameters, ref partNumberEnabled, ref isChecked, ref visible, ref caption, ref image);

            Assert.True(catalogEnabled);
            Assert.False(partNumberEnabled);
        }
    }
}
