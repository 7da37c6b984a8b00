/*
 * Checks that SelvenoPIDCMainPanel.ValidateSimulation accepts a document only when the host
 * reports a suitable product version and the document is of a board kind. Each test builds a
 * PluginHost, sets the version its client reports, and passes documents made by Document, so the
 * panel's answer depends only on those two values.
 */
using Host;
using Interop;
using PDNAnalyzer.Source_Code;
using RT_ClientServerInterface;
using Xunit;

namespace Simulation.Tests
{
    public class PdnaPanelTests
    {
        /// <summary>
        /// Builds a server document that answers GetKind with the given kind and GetFileName with a
        /// fixed board file name; the kind is the only input the tests vary.
        /// </summary>
        private static IServerDocument Document(string kind)
        {
            var document = HostObject.Create<IServerDocument>();
            HostObject.Answer(document, "GetKind", kind);
            HostObject.Answer(document, "GetFileName", "Main.PcbDoc");
            return document;
        }

        [Fact]
        public void PanelRunsOnlyOnTheRequiredHostVersion()
        {
            var host = new PluginHost();
            var panel = new SelvenoPIDCMainPanel();

            // 16.0.7 is refused and 16.1 is accepted for the same PCB document, so the version
            // limit lies between these two values.
            HostObject.Answer(host.Client, "GetProductVersion", "16.0.7");
            Assert.False(panel.ValidateSimulation(Document("PCB")));

            HostObject.Answer(host.Client, "GetProductVersion", "16.1");
            Assert.True(panel.ValidateSimulation(Document("PCB")));
        }

        [Fact]
        public void PanelRefusesASchematicWithoutAnOpenBoardAndOtherDocuments()
        {
            var host = new PluginHost();
            // The version is set before the panel is made, so the refusals below test the document
            // kinds: a schematic with no open board, and an output job.
            HostObject.Answer(host.Client, "GetProductVersion", "16.0.8");
            var panel = new SelvenoPIDCMainPanel();

            Assert.False(panel.ValidateSimulation(Document("SCH")));
            Assert.False(panel.ValidateSimulation(Document("OUTPUTJOB")));
        }
    }
}
