using System;
using System.Drawing;
using System.IO;
using GraphicalInterface;
using GraphicalViewConfigurationInterface;
using Interop;
using Melnotro.ProjectDialogs.X2;
using PCBInterfaces;
using RT_ClientServerInterface;
using Xunit;

namespace ProjectDialogs.Tests
{
    public class PreviewGeneratorTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance so parallel tests do not share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "preview-" + Guid.NewGuid().ToString("N"));
        private readonly IClient client = HostObject.Create<IClient>();

        public PreviewGeneratorTests()
        {
            Directory.CreateDirectory(folder);
            // The generator reaches the host through the global client, so it is set before each
            // test.
            DXP.GlobalVars.Client = client;
        }

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void BoardPreviewIsRenderedIn2DOnWhiteAndTheViewRestored()
        {
            string board = Path.Combine(folder, "Board.PcbDoc");
            File.WriteAllText(board, "");
            string preview = Path.Combine(folder, "Previews", "Board.png");
            var document = HostObject.Create<IPCBDocumentInterface>();
            var view = HostObject.Create<IGraphicalView>(typeof(IPCBGraphicalViewInterface));
            // The window size is written to the out arguments: 400 by 200.
            HostObject.Answer(view, "GetState_WindowSize", args => { args[0] = 400; args[1] = 200; return null; });
            var configuration = HostObject.Create<IViewConfiguration>();
            uint begin = 0;
            HostObject.Answer(configuration, "SetState_WorkspaceBeginColor", args => begin = (uint)args[0]);
            int switches = 0;
            // Each switch is counted and returns the configuration whose colour is set.
            HostObject.Answer(view, "SwitchBetween2D3D", args => { switches++; return configuration; });
            HostObject.Answer(view, "GetState_ViewConfiguration", configuration);
            HostObject.Answer(document.GetIBoard(), "GetState_MainGraphicalView", view);
            HostObject.Answer(client, "GetDocumentKindFromDocumentPath", "PCB");
            HostObject.Answer(client, "OpenDocumentShowOrHide", document);
            bool closed = false;
            HostObject.Answer(client, "CloseDocument", args => closed = true);

            Assert.True(PreviewGenerator.Execute(board, preview, new Size(100, 100)));
            // A 400×200 view fitted into 100×100 keeping its shape gives 100×50. The preview lands
            // in a Previews subfolder that did not exist before.
            using (var image = Image.FromFile(preview))
                Assert.Equal(new Size(100, 50), image.Size);
            // The workspace begin colour is set to white for rendering.
            Assert.Equal(0xFFFFFFu, begin);
            // Two switches: into 2D and back, restoring the view.
            Assert.Equal(2, switches);
            // A document that the preview opened is closed again.
            Assert.True(closed);
        }

        [Fact]
        public void OtherKindsGetNoPreviewAndLoseTheOldOne()
        {
            string notes = Path.Combine(folder, "Notes.txt");
            File.WriteAllText(notes, "");
            string preview = Path.Combine(folder, "Notes.png");
            // An old preview exists beforehand so the test can check it is deleted.
            File.WriteAllText(preview, "old");
            HostObject.Answer(client, "GetDocumentKindFromDocumentPath", "TEXT");

            // TEXT documents get no preview, and the old file is removed.
            Assert.False(PreviewGenerator.Execute(notes, preview, new Size(100, 100)));
            Assert.False(File.Exists(preview));
            // A document path that does not exist also gives false.
            Assert.False(PreviewGenerator.Execute(Path.Combine(folder, "Missing.PcbDoc"), preview, new Size(100, 100)));
        }
    }
}
