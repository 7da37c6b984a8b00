/*
 * Tests how SMBLoader turns brace-structured text into a tree of SMBNode. Plain lines become rows
 * of a node's Data. A line followed by "{" names a child block, and a bare "{" opens an unnamed
 * child. The tests also cover a file with no "$Version" header and cancelling from the progress
 * event.
 */
using System.IO;
using System.Linq;
using SDKImporter.SMB;
using Xunit;

namespace Importers.Tests
{
    public class SmbLoaderTests
    {
        private static SMBData Load(string text, SMBLoader loader = null)
        {
            // All tests share one fixed temp file and overwrite it on each call.
            var file = Path.Combine(Path.GetTempPath(), "SmbLoaderTests.smb");
            File.WriteAllText(file, text);
            var data = new SMBData();
            (loader ?? new SMBLoader()).LoadFromFile(file, data);
            return data;
        }

        /// <summary>
        /// Joining the tokens with spaces lets a row be compared as one string, however the loader
        /// split it.
        /// </summary>
        private static string[] Rows(SMBNode node) => node.Data.Select(row => string.Join(" ", row)).ToArray();

        [Fact]
        public void SymbolFileGivesNamedBlocksAndUnnamedListsWithTheirLines()
        {
            // "230 1048 0" is followed by "{" but is expected as a data row of the list, not as a
            // name. The block after it is expected with an empty name.
            var root = Load("$Version 1\n$LexComponentList\n{\n$Property\n{\nPartReference\nU1\n}\n230 1048 0\n{\n$Point 10 20\n}\n}\n").Root;

            Assert.Equal(new[] { "$Version 1" }, Rows(root));
            var list = Assert.Single(root.Childs);
            Assert.Equal("$LexComponentList", list.Name);
            Assert.Equal(new[] { "230 1048 0" }, Rows(list));
            Assert.Equal(new[] { "$Property", "" }, list.Childs.Select(child => child.Name));
            Assert.Equal(new[] { "PartReference", "U1" }, Rows(list.Childs[0]));
            Assert.Equal(new[] { "$Point 10 20" }, Rows(list.Childs[1]));
        }

        [Fact]
        public void FileWithoutVersionHeaderGivesNoRoot()
        {
            Assert.Null(Load("$LexComponentList\n{\n}\n").Root);
        }

        [Fact]
        public void CancelFromProgressStopsTheLoad()
        {
            var text = "$Version 1\n$LexComponentList\n{\n}\n";
            var loader = new SMBLoader();
            long total = 0;
            // The handler records the total and cancels at the first event. The root then exists
            // but holds no rows or children.
            loader.OnProgress += (sender, e) => { total = e.TotalCount; e.Cancel = true; };

            var root = Load(text, loader).Root;

            // TotalCount equals the text's character count, and this ASCII-only input has one byte
            // per character.
            Assert.Equal(text.Length, total);
            Assert.Empty(root.Data);
            Assert.Empty(root.Childs);
        }
    }
}
