/*
 * Tests the project exporter end to end against stubbed host objects. A fake project holds a
 * schematic, a board and an output-job document. It is exported, and the resulting zip is opened
 * to check project.json, the per-document JSON entries, the search dictionary and the variant
 * orders. Schematic and board iterators are simulated by closures that walk a fixed array and
 * honour an object-set filter. A second test checks that JsonCache returns an entry only while its
 * id, model version, boolean argument and source timestamp still match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ExportProject;
using ExportProject.Client;
using ExportProject.Utils;
using Interop;
using Newtonsoft.Json.Linq;
using Rt_Schematic;
using RT_Workspace;
using Xunit;
using PcbObjectId = RT_PCB.TObjectId;

namespace Importers.Tests
{
    public class ProjectExporterTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own empty folder under
        /// the temp path.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));

        public ProjectExporterTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The global client is reset so that a stub installed by one test is not seen by
            // another. The recursive delete removes the out, work and cache folders as well.
            DXP.GlobalVars.Client = null;
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Each (member, value) pair becomes the fixed answer for that member of a new stub.
        /// Members that are not listed keep whatever HostObject gives by default.
        /// </summary>
        private static T Host<T>(params (string member, object value)[] answers) where T : class
        {
            var host = HostObject.Create<T>();
            foreach (var (member, value) in answers) HostObject.Answer(host, member, value);
            return host;
        }

        /// <summary>
        /// A schematic iterator over items that keeps to the object set of its filter.
        /// </summary>
        private static ISch_Iterator SchIterator(params ISch_BasicContainer[] items)
        {
            var iterator = HostObject.Create<ISch_Iterator>();
            // The filter stays null until AddFilter_ObjectSet is called. Until then, every item is
            // returned.
            TObjectSet? filter = null;
            int index = -1;
            // The closure pre-increments the shared index and skips items whose object id is not
            // in the filter. It returns null once the array is exhausted, which is what ends the
            // caller's First/Next loop.
            Func<object> next = () =>
            {
                while (++index < items.Length)
                    if (filter == null || filter.Value.ContainsValue(items[index].GetState_ObjectId())) return items[index];
                return null;
            };
            HostObject.Answer(iterator, "AddFilter_ObjectSet", args => { filter = (TObjectSet)args[0]; return null; });
            // Resetting to -1 lets a caller walk the same iterator again from the start, because
            // next increments before it reads.
            HostObject.Answer(iterator, "FirstSchObject", args => { index = -1; return next(); });
            HostObject.Answer(iterator, "NextSchObject", args => next());
            return iterator;
        }

        /// <summary>
        /// This is the same walk as SchIterator, but for board primitives. Here the filter is
        /// matched through the ObjectIds of the PCB object set.
        /// </summary>
        private static RT_PCB.IPCB_BoardIterator BoardIterator(params RT_PCB.IPCB_Primitive[] items)
        {
            var iterator = HostObject.Create<RT_PCB.IPCB_BoardIterator>();
            RT_PCB.TObjectSet filter = null;
            int index = -1;
            Func<object> next = () =>
            {
                while (++index < items.Length)
                    if (filter == null || filter.ObjectIds.Contains(items[index].GetState_ObjectID())) return items[index];
                return null;
            };
            HostObject.Answer(iterator, "AddFilter_ObjectSet", args => { filter = (RT_PCB.TObjectSet)args[0]; return null; });
            HostObject.Answer(iterator, "FirstPCBObject", args => { index = -1; return next(); });
            HostObject.Answer(iterator, "NextPCBObject", args => next());
            return iterator;
        }

        [Fact]
        public void ProjectIsExportedAsZippedJsonDocuments()
        {
            // The pin and the Value parameter are served only by the component's own iterator. The
            // document's iterator yields just the component and the port.
            var pin = Host<ISch_Pin>(("GetState_ObjectId", TObjectId.ePin), ("GetState_Designator", "1"), ("GetState_Name", "A"));
            var value = Host<ISch_Parameter>(("GetState_ObjectId", TObjectId.eParameter), ("GetState_Name", "Value"),
                ("GetState_CalculatedValueString", "10k"), ("GetState_UniqueId", "P1"));
            var component = Host<ISch_Component>(("GetState_ObjectId", TObjectId.eSchComponent), ("GetState_UniqueId", "C1"),
                ("FullPartDesignator", "R1"), ("GetState_SchDesignator", Host<ISch_Designator>(("GetState_Text", "R1"))));
            HostObject.Answer(component, "SchIterator_Create", args => SchIterator(pin, value));
            var port = Host<ISch_Port>(("GetState_ObjectId", TObjectId.eSchPort), ("GetState_Name", "CLK"));
            var schDocument = Host<ISch_Document>(("GetState_UniqueId", "S1"));
            HostObject.Answer(schDocument, "SchIterator_Create", args => SchIterator(component, port));
            var schServer = Host<ISch_ServerInterface>(("LoadSchDocumentByPath", schDocument));

            var net = Host<RT_PCB.IPCB_Net>(("GetState_Name", "GND"));
            var track = Host<RT_PCB.IPCB_Track>(("GetState_ObjectID", PcbObjectId.eTrackObject), ("GetState_Net", net),
                ("GetState_X2", 1000), ("GetState_Width", 10));
            var board = Host<RT_PCB.IPCB_Board>(("GetState_UniqueId", "B1"));
            HostObject.Answer(board, "BoardIterator_Create", args => BoardIterator(track));
            var pcbServer = Host<RT_PCB.IPCB_ServerInterface>(("GetPCBBoardByPath", board));
            // The stub writes its second argument's path, so a Board.graphite file exists for the
            // exporter to pack.
            HostObject.Answer(pcbServer.GetState_GraphiteView(), "ExportToGraphite", args => { File.WriteAllText((string)args[1], "3D"); return null; });

            string schPath = Path.Combine(dir, "Top.SchDoc"), pcbPath = Path.Combine(dir, "Board.PcbDoc");
            // The OUTJOB document has only a kind and a path. The expected type list has no OUTJOB
            // entry, so the exporter must leave it out of project.json.
            var documents = new[]
            {
                Host<IDocument>(("DM_DocumentKind", "SCH"), ("DM_FullPath", schPath), ("DM_FileName", "Top.SchDoc"), ("DM_DocumentID", "D1")),
                Host<IDocument>(("DM_DocumentKind", "PCB"), ("DM_FullPath", pcbPath), ("DM_FileName", "Board.PcbDoc"), ("DM_DocumentID", "D2")),
                Host<IDocument>(("DM_DocumentKind", "OUTJOB"), ("DM_FullPath", Path.Combine(dir, "Job.OutJob"))),
            };
            var variant = Host<IProjectVariant>(("DM_Description", "Lite"), ("DM_UniqueId", "V1"));
            var project = Host<IProject>(("DM_LogicalDocumentCount", documents.Length), ("DM_ProjectVariantCount", 1),
                ("DM_ProjectVariants", variant), ("DM_ProjectFullPath", Path.Combine(dir, "Demo.PrjPcb")));
            // The document index arrives as the first argument and picks from the array above.
            HostObject.Answer(project, "DM_LogicalDocuments", args => documents[(int)args[0]]);
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();

            // The last argument to Export maps any board path to the stub board.
            var exporter = new ProjectExporter(new ZipExporterClient(Path.Combine(dir, "work")), project, schServer, pcbServer,
                HostObject.Create<IWorkspace>(), DateTime.Now);
            // The zip is named from the second argument and placed in the given output folder.
            string zipPath = exporter.Export(Path.Combine(dir, "out"), "Demo", path => board);

            Assert.Equal(Path.Combine(dir, "out", "Demo.zip"), zipPath);
            using (ZipArchive zip = ZipFile.OpenRead(zipPath))
            {
                // GetEntry returns null for a missing name, so a missing entry fails the test with
                // an exception rather than an assertion.
                Func<string, JObject> read = name => JObject.Parse(new StreamReader(zip.GetEntry(name).Open()).ReadToEnd());
                JObject projectJson = read("project.json");
                Assert.Equal(15, (int)projectJson["modelVersion"]);
                // ToDictionary throws on a repeated name. The two VARIANT entries must therefore
                // be exported under different names.
                var details = projectJson["documents"].ToDictionary(d => (string)d["name"], d => d);
                // One project variant still yields two VARIANT documents, with orders 0 and 1, as
                // checked at the end.
                Assert.Equal(new[] { "SCH", "PCB", "DRC", "DICTIONARY", "VARIANT", "VARIANT" }.OrderBy(t => t),
                    details.Values.Select(d => (string)d["type"]).OrderBy(t => t));
                // Every zip entry other than project.json and the graphite file must be named
                // after some document's id plus ".json".
                Assert.True(zip.Entries.All(e => e.Name == "project.json" || e.Name == "Board.graphite" || details.Values.Any(d => (string)d["id"] + ".json" == e.Name)));
                Assert.Equal("Board.graphite", (string)projectJson["pcb3dDocumentDetails"]["graphiteFiles"].First.First);

                JObject sch = read((string)details["Top.SchDoc"]["id"] + ".json");
                JToken part = sch["parts"].Single();
                Assert.Equal("R1", (string)part["designator"]["text"]);
                Assert.Equal("10k", (string)part["properties"].Single(p => (string)p["name"] == "Value")["value"]);
                Assert.Equal("CLK", (string)sch["wiringObjects"].Single()["netName"]["value"]);

                JObject pcb = read((string)details["Board.PcbDoc"]["id"] + ".json");
                Assert.Equal(1000, (int)pcb["nets"].Single(n => (string)n["name"] == "GND")["tracks"].Single()["x2"]);

                JObject dictionary = read((string)details["DICTIONARY"]["id"] + ".json");
                var texts = dictionary["documentSearchValues"].Children<JProperty>().SelectMany(p => p.Value).Select(v => (string)v["text"]).ToList();
                // "R1.1 - A" is built from the part designator R1, pin designator 1 and pin name
                // A. The parameter gives "Value = 10k".
                Assert.Contains("R1.1 - A", texts);
                Assert.Contains("Value = 10k", texts);
                Assert.Contains("GND", texts);
                // The port named CLK appears exactly once under its name in the dictionary's
                // ports.
                Assert.Single(dictionary["ports"]["CLK"]);

                Assert.Equal(new[] { 0, 1 }, details.Values.Where(d => (string)d["type"] == "VARIANT")
                    .Select(d => (int)read((string)d["id"] + ".json")["order"]).OrderBy(o => o));
            }
        }

        [Fact]
        public void CacheEntryIsUsedOnlyWhileItsSourceIsUnchanged()
        {
            var cache = new JsonCache(Path.Combine(dir, "cache"));
            string source = Path.Combine(dir, "Sheet.SchDoc");
            File.WriteAllText(source, "v1");
            // Backdating the source by a minute makes sure the cache entry written next is newer
            // than the file.
            File.SetLastWriteTimeUtc(source, DateTime.UtcNow.AddMinutes(-1));
            cache.Put(source, "U1", new ExportProject.Sch.Dto.SchematicDocument { Name = "Sheet" }, 15, true);

            Assert.Equal("Sheet", cache.Get<ExportProject.Sch.Dto.SchematicDocument>(source, "U1", 15, true).Name);
            // A different boolean argument or an older model version (14 instead of 15) is a miss,
            // even for the same id.
            Assert.Null(cache.Get<ExportProject.Sch.Dto.SchematicDocument>(source, "U1", 15, false));
            Assert.Null(cache.Get<ExportProject.Sch.Dto.SchematicDocument>(source, "U1", 14, true));

            // Moving the source's write time a minute into the future makes it newer than the
            // entry, so Get must return null.
            File.SetLastWriteTimeUtc(source, DateTime.UtcNow.AddMinutes(1));
            Assert.Null(cache.Get<ExportProject.Sch.Dto.SchematicDocument>(source, "U1", 15, true));
        }
    }
}
