/*
 * Covers two harness panel paths. The first is a harness component cross-probing from its
 * wiring-diagram origin to its place on its own sheet; the second is a physical model's numbered
 * header following a rename of its view. LogicalDocument builds project documents whose components
 * are made on demand from a list of handles, and the cross-probe test collects every notification
 * the client broadcasts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Interop;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using RT_ClientServerInterface;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Xunit;

namespace HarnessProperties.Tests
{
    public partial class HarnessPropertyProviderTests
    {
        /// <summary>
        /// DM_Components(i) makes a new component on each call, whose schematic handle is the i-th
        /// given string; DM_ComponentCount matches the list length.
        /// </summary>
        private static IDocument LogicalDocument(TWorkspaceObjectId kind, string id, string path, params string[] componentHandles)
        {
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_ObjectKind", kind);
            HostObject.Answer(document, "DM_DocumentID", id);
            HostObject.Answer(document, "DM_FullPath", path);
            HostObject.Answer(document, "DM_ComponentCount", componentHandles.Length);
            HostObject.Answer(document, "DM_Components", a =>
            {
                var component = HostObject.Create<IComponent>();
                HostObject.Answer(component, "DM_SchHandle", componentHandles[(int)a[0]]);
                return component;
            });
            return document;
        }

        [Fact]
        public void AHarnessComponentWithACounterpartOnTheWiringDiagramCrossProbesToItsComponent()
        {
            var component = Primitive<ISch_HarnessComponent>((int)TObjectId.ObjId_SchHarnessComponent);
            var sheet = HostObject.Create<ISch_Document>();
            HostObject.Answer(sheet, "GetState_UniqueId", "LOOM");
            HostObject.Answer(component, "GetState_OwnerSchDocument", sheet);
            HostObject.Answer(component, "GetState_UniqueId", "J1");
            HostObject.Answer(component, "GetState_WiringDiagramOriginUniqueId", "W7");

            // The layout holds J1 second, after J2; the diagram holds the origin W7 second, after
            // a handle with no sheet prefix.
            var layout = LogicalDocument(TWorkspaceObjectId.eWorkspaceDocument, "LOOM", "/P/Loom.HarDwf", "LOOM\\J2", "LOOM\\J1");
            var diagram = LogicalDocument(TWorkspaceObjectId.eHarnessDiagramDocument, "WIRING", "/P/Wiring.WirDoc", "bad handle", "WIRING\\W7");
            // The diagram is listed twice, so the test can check that only one notification is
            // sent.
            var documents = new[] { layout, diagram, diagram };
            var project = HostObject.Create<IProject>();
            HostObject.Answer(project, "DM_LogicalDocumentCount", documents.Length);
            HostObject.Answer(project, "DM_LogicalDocuments", a => documents[(int)a[0]]);
            HostObject.Answer(component, "GetProject", project);
            var notifications = new List<INotification>();
            // Collects what the client broadcasts instead of sending it on.
            HostObject.Answer(DXP.GlobalVars.Client, "BroadcastNotification", a => { notifications.Add((INotification)a[0]); return null; });

            var dataObject = Assert.IsType<SchHarnessComponentDataObject>(Provider().CreateDataObjectFromExternalObject(component));
            dataObject.NavigateToWiringDiagram();

            // The diagram, listed twice, holds the component's origin, so the host is sent once to the component on its own sheet.
            var crossProbe = Assert.IsType<DXP.CrossProbeNotification>(Assert.Single(notifications));
            Assert.Equal("LOOM\\J1", crossProbe.Component.DM_SchHandle());
            Assert.Equal("/P/Loom.HarDwf", crossProbe.DocumentPath);

            // Without a counterpart on any wiring diagram nothing is sent.
            HostObject.Answer(component, "GetState_WiringDiagramOriginUniqueId", "W8");
            dataObject.NavigateToWiringDiagram();
            Assert.Single(notifications);
        }

        /// <summary>A physical model's numbered header shows its view's name, and follows a rename.</summary>
        [Fact]
        public void RenamingAPhysicalModelsViewRenamesItsHeader()
        {
            var source = HostObject.Create<ISchPhysicalModelSource>();
            // The source runs the callback passed as its fourth argument at once and returns a
            // finished task, so the rename's effects are in place before the asserts.
            HostObject.Answer(source, "UpdatePhysicalModel", a => { ((Action)a[3])(); return Task.FromResult<ISch_ImageParameter>(null); });
            var model = new SchPhysicalModelWrapper(HostObject.Create<ISch_ImageParameter>(typeof(ISchImageParameter)));
            // 2 is the model's number, shown before the view name in the header.
            var viewModel = new SchHarnessPhysicalModelViewModel(2, model, source);
            var changed = new List<string>();
            viewModel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            viewModel.ViewName = "Top";

            // The header is the number, a dot and a space, then the view name: 2 and Top give "2.
            // Top".
            Assert.Equal("2. Top", viewModel.ModelHeader);
            // A change notification is raised for ModelHeader as well, so a bound header
            // refreshes.
            Assert.Contains(nameof(viewModel.ModelHeader), changed);
        }
    }
}
