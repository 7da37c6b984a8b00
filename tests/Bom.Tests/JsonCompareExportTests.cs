/*
 * Checks the "JsonCompare" exporter. A compare manager's differences are written as JSON: a
 * version, the list of items, and one diff block per shared variant whose entries refer to items
 * by index. Only a compare manager can be exported this way.
 */
using System.IO;
using System.Linq;
using Melnotro.BOM;
using Melnotro.BOM.Export;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bom.Tests
{
    public class JsonCompareExportTests
    {
        [Fact]
        public void ChangesetListsAddedRemovedAndChangedItemsOfTheSharedVariant()
        {
            var target = BomBuilder.Active(new[] { "Designator=R1", "Comment=10k", "Quantity=1", "UniqueId=A" }, new[] { "Designator=R2", "Comment=1k", "Quantity=1", "UniqueId=B" });
            var source = BomBuilder.Active(new[] { "Designator=R1", "Comment=22k", "Quantity=1", "UniqueId=A" }, new[] { "Designator=R3", "Comment=1k", "Quantity=1", "UniqueId=C" });
            // Comment is the only parameter compared, so R1 changes from 10k to 22k.
            var compare = BomManagerFactory.Instance.GetManagerForCompare(target, source, new[] { "Comment" });
            var file = Path.Combine(Path.GetTempPath(), "BomTests", Path.GetRandomFileName() + ".json");

            compare.Export("JsonCompare", new BomExportConfiguration { OutputFile = file });

            var json = JObject.Parse(File.ReadAllText(file));
            Assert.Equal("1.0.0.2", (string)json["version"]);
            // Diff entries hold positions in this list, so every index is resolved through it.
            var items = json["changeset"]["items"].Select(i => (string)i["parameters"]["Designator"]).ToArray();
            var diff = json["changeset"]["diff"].Single();
            // The default variant is written as an empty name.
            Assert.Equal("", (string)diff["variant"]);
            // R2 exists only in the target and is listed under "added", while R3, which exists
            // only in the source, is listed under "removed".
            Assert.Equal("R2", items[(int)diff["added"].Single()["index"]]);
            Assert.Equal("R3", items[(int)diff["removed"].Single()["index"]]);
            var changed = diff["changed"].Single();
            Assert.Equal("R1", items[(int)changed["index"]]);
            Assert.Equal(("Comment", "10k", "22k"), ((string)changed["changes"][0]["name"], (string)changed["changes"][0]["from"], (string)changed["changes"][0]["to"]));
        }

        [Fact]
        public void PlainManagerCannotBeComparedToJson()
        {
            var file = Path.Combine(Path.GetTempPath(), "BomTests", Path.GetRandomFileName() + ".json");
            // A manager that is not a compare manager must fail and must not leave a file behind.
            Assert.Throws<BomExportException>(() => BomBuilder.Manager().Export("JsonCompare", new BomExportConfiguration { OutputFile = file }));
            Assert.False(File.Exists(file));
        }
    }
}
