/*
 * Checks that a double click on a note's collapse button changes the note only when the harness
 * helper reports the full licence level. A minimal module and document wrap a fake schematic
 * document. Its hit test always returns the given note, and the document reports it is editable in
 * the current view. Each run builds a fresh IoC container and document, then reads the note's
 * collapsed state after the handler runs.
 */
using System.Text;
using Interop;
using Melnotro.Har.Base;
using Melnotro.Sch.Base.Utils;
using RT_ClientServerInterface;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Xunit;
using INote = SCHInterfaces.INote;

namespace Harness.Tests
{
    /// <summary>
    /// A double click on a note's collapse button toggles the note only at the full licence level.
    /// </summary>
    public class CollapseLicenceTests
    {
        /// <summary>
        /// A bare server module named "HarnessCore" that creates no documents.
        /// </summary>
        private class Module : DXP.ServerModule
        {
            public Module() : base("HarnessCore") { }

            protected override IServerDocument NewDocumentInstance(string argKind, string argFileName) => null;
        }

        /// <summary>
        /// Binds the given schematic document to the harness document and supplies no ECO.
        /// </summary>
        private class Document : HarnessServerDocumentBase
        {
            public Document(IHarnessCoreHelper helper, ISchDocument schDocument)
                : base(new Module(), helper, null, "HarnessWiringDiagram", "diagram.WirDoc")
            {
                SchDocument = schDocument;
            }

            protected override IECO GetECO() => null;
        }

        private static INote DoubleClickOnCollapsedNote(bool fullLicenceLevel)
        {
            // The schematic core fills the container at start; the document resolves no service here.
            IoCProvider.SetContainer(new Autofac.ContainerBuilder().Build());
            var note = HostObject.Create<INote>();
            // The hit test always finds the note under the collapse button, so the double click
            // targets that note.
            var hitTest = HostObject.Create<ISchHitTest>(typeof(ISch_HitTest));
            HostObject.Answer(hitTest, "TopNoteHitOnCollapseButton", note);
            var schDocument = HostObject.Create<ISchDocument>(typeof(ISch_Document));
            HostObject.Answer(schDocument, "CreateFilteredHitTest", hitTest);
            HostObject.Answer(schDocument, "IsEditableInCurrentView", true);
            var helper = HostObject.Create<IHarnessCoreHelper>();
            // The licence level is the only input that differs between the two runs.
            HostObject.Answer(helper, "IsFunctionalityLicenseLevelFull", fullLicenceLevel);

            // The handler runs on an empty graphical view and an empty message builder. The caller
            // then reads the note's collapsed state.
            new Document(helper, schDocument).ChangeObjectGraphicallyOrSetFocus(HostObject.Create<ISCH_GraphicalViewInterface>(), new StringBuilder());
            return note;
        }

        [Fact]
        public void TheNoteIsExpandedOnlyAtTheFullLicenceLevel()
        {
            // Only the full licence level leaves the note reporting itself collapsed.
            Assert.True(DoubleClickOnCollapsedNote(true).GetState_Collapsed());
            Assert.False(DoubleClickOnCollapsedNote(false).GetState_Collapsed());
        }
    }
}
