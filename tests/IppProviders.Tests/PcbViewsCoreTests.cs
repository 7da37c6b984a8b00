/*
 * Covers core PCB panel services: which host objects the panel supports and how, how a group
 * update wraps writes to many tracks, and how outline vertex edits are applied. The group test
 * builds the panel's data-object factory through Autofac and the data model configurator, then
 * drives PcbPrimitiveGroupUpdateStrategy over two tracks while recording the PCB server's
 * clustered pre and post calls. The vertex test scripts a board that shifts coordinates by 1000,
 * showing the helper stores board coordinates and applies inserts before updates.
 */
using System;
using Autofac;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbViewsCoreTests
    {
        /// <summary>
        /// A host primitive with the given object id that also implements any extra interfaces
        /// passed.
        /// </summary>
        private static IPCB_Primitive Primitive(TObjectId objectId, params Type[] alsoImplements)
        {
            var primitive = HostObject.Create<IPCB_Primitive>(alsoImplements);
            HostObject.Answer(primitive, "GetState_ObjectID", objectId);
            return primitive;
        }

        [Fact]
        public void SupportInfoEditsPrimitivesAndShowsABoardOutlineReadOnlyUntilABendingLineIsSelected()
        {
            var supportInfo = new PcbExternalObjectSupportInfo();

            // A via is fully supported; a plain object that is no primitive gets None.
            Assert.Equal(ExternalObjectSupportInfo.Full, supportInfo.GetExternalObjectSupportInfo(Primitive(TObjectId.VIA)));
            Assert.Equal(ExternalObjectSupportInfo.None, supportInfo.GetExternalObjectSupportInfo(new object()));

            var outline = Primitive(TObjectId.BOARD_OUTLINE, typeof(IPCB_BoardOutline));
            // The getter is answered by a function returning null, so no bending line is selected
            // and the outline is read-only.
            HostObject.Answer(outline, "GetState_SelectedBendingLine", args => null);
            Assert.Equal(ExternalObjectSupportInfo.ReadOnly, supportInfo.GetExternalObjectSupportInfo(outline));

            HostObject.Answer(outline, "GetState_SelectedBendingLine", HostObject.Create<IPCB_BendingLine>());
            Assert.Equal(ExternalObjectSupportInfo.Full, supportInfo.GetExternalObjectSupportInfo(outline));

            // A component is judged by its viewable kind; one the panel does not list stays hidden.
            var component = Primitive(TObjectId.COMPONENT);
            HostObject.Answer(component, "GetState_ViewableObjectID", TViewableObjectID.eViewableObject_Component);
            Assert.Equal(ExternalObjectSupportInfo.Full, supportInfo.GetExternalObjectSupportInfo(component));
            // The enum's default is not a kind the panel lists, so the same component turns
            // unsupported.
            HostObject.Answer(component, "GetState_ViewableObjectID", default(TViewableObjectID));
            Assert.Equal(ExternalObjectSupportInfo.None, supportInfo.GetExternalObjectSupportInfo(component));
        }

        [Fact]
        public void GroupUpdateWritesEverySelectedTrackInOneClusteredHostUpdateAndReportsTheChangeOnce()
        {
            var server = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface));
            var clustered = new System.Collections.Generic.List<string>();
            // Each clustered hook appends a marker, recording how often and in what order the
            // server was called.
            HostObject.Answer(server, "PreProcess_Clustered", a => { clustered.Add("pre"); return null; });
            HostObject.Answer(server, "PostProcess_Clustered", a => { clustered.Add("post"); return null; });
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PCB" ? server : null);
            // The data objects keep the first PCB server they find; another test may have set one.
            typeof(BasePcbDataObject).GetField("pcbIntf", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

            var pluginContainer = HostObject.Create<IDependencyContainer>();
            // The plugin container offers one prototype PcbTrackDataObject, the only kind the
            // factory can build.
            HostObject.Answer(pluginContainer, "ResolveAll", new IDataObject[] { new PcbTrackDataObject() });
            var pcbFactory = new PcbDataObjectFactory(pluginContainer, HostObject.Create<IPcbDataObjectHelper>());
            // The provider type is resolved by its full name from the factory's assembly and
            // created through Activator with the factory, a view provider and null.
            var providerType = typeof(PcbDataObjectFactory).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Providers.PCB.PcbPropertyProvider");
            var manager = HostObject.Create<IPropertyProviderManager>();
            HostObject.Answer(manager, "Providers", new[] { (IPropertyProvider)Activator.CreateInstance(providerType, pcbFactory, HostObject.Create<IPcbViewProvider>(), null) });
            // The panel's data-object factory, as the data model's configurator registers it, readies each data object it hands out.
            var builder = new ContainerBuilder();
            builder.RegisterInstance(manager).As<IPropertyProviderManager>();
            // Configure registers the IDataObjectFactory, which draws on the manager registered
            // just above; building the container resolves it.
            Melnotro.Designer.InteractiveProperties.DataModel.DataModelDependencyContainerConfigurator.Configure(builder);
            var factory = builder.Build().Resolve<IDataObjectFactory>();
            var hostTracks = new[] { HostObject.Create<IPCB_Track>(typeof(IPCB_Primitive2)), HostObject.Create<IPCB_Track>(typeof(IPCB_Primitive2)) };
            var tracks = Array.ConvertAll(hostTracks, t =>
            {
                HostObject.Answer(t, "GetState_ObjectID", TObjectId.eTrackObject);
                // The object id is scripted before the factory is asked for a data object.
                return (PcbTrackDataObject)factory.CreateDataObjectFromExternalObject(t);
            });

            var strategy = new PcbPrimitiveGroupUpdateStrategy();
            var propertyId = Guid.NewGuid();
            var updates = 0;
            // Starts true and is ANDed on every write, so one write made outside an update turns
            // it false.
            var updatingDuringWrite = true;
            strategy.PropertyValueUpdated += (sender, e) => updates++;

            strategy.ExecuteUpdate(tracks, track =>
            {
                // Inside the callback the strategy must report both that this property id is
                // updating and that an update is in progress.
                updatingDuringWrite &= strategy.IsUpdatingProperty(propertyId) && strategy.UpdateInProgress;
                track.Width = 50;
            }, propertyId, nameof(PcbTrackDataObject.Width));

            // Both host tracks hold 50, the server saw one pre then one post, and two tracks
            // raised one PropertyValueUpdated event; afterwards the id is no longer updating.
            Assert.All(hostTracks, t => Assert.Equal(50, t.GetState_Width()));
            Assert.Equal(new[] { "pre", "post" }, clustered);
            Assert.True(updatingDuringWrite);
            Assert.False(strategy.IsUpdatingProperty(propertyId));
            Assert.Equal(1, updates);
        }
    
        [Fact]
        public void VertexEditsInsertFirstThenUpdateByIndexInBoardCoordinatesAndSkipUnknownRows()
        {
            // The board's origin is at (1000, 1000): shown coordinates are relative to it.
            var board = HostObject.Create<IMeasurementSystemProvider>(typeof(IWrapperCoordinateTranslator));
            // Setting adds 1000 and getting subtracts it, so a shown 500 is stored as 1500.
            HostObject.Answer(board, "TranslateXCoordForSet", a => (int)a[0] + 1000);
            HostObject.Answer(board, "TranslateYCoordForSet", a => (int)a[0] + 1000);
            HostObject.Answer(board, "TranslateXCoordForGet", a => (int)a[0] - 1000);
            HostObject.Answer(board, "TranslateYCoordForGet", a => (int)a[0] - 1000);
            var vertices = new ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>();
            // Two existing vertex rows with indexes 0 and 1.
            for (var i = 0; i < 2; i++)
            {
                vertices.Add(new PcbPolyEdgeInterfaceWrapper("", board) { Index = i });
            }

            // The update at index 2 precedes the insert in the list, yet it lands on the inserted
            // row, so inserts are applied first; index 7 matches no row and is skipped.
            var edits = new System.Collections.Generic.List<PcbPolyEdgeEditingResult>
            {
                new PcbPolyEdgeEditingResult(Operation.Update) { Index = 2, X = 500 },
                new PcbPolyEdgeEditingResult(Operation.Insert) { Index = 2 },
                new PcbPolyEdgeEditingResult(Operation.Update) { Index = 0, Y = 300 },
                new PcbPolyEdgeEditingResult(Operation.Update) { Index = 7, X = 1 }
            };
            // The service hands the edits to the helper; its CSV export names a WPF grid type, which Mono cannot load.
            Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Helpers.OutlineVerticesUpdateHelper.UpdateVertexes(vertices, edits, index => vertices.Insert(index, new PcbPolyEdgeInterfaceWrapper("", board) { Index = index }));

            // One insert makes 3 rows; row 2's X is 500 + 1000 = 1500, row 0's Y is 300 + 1000 =
            // 1300, and row 0's unedited X stays 0.
            Assert.Equal(3, vertices.Count);
            Assert.Equal(1500, vertices[2].OriginalX.Value);
            Assert.Equal(1300, vertices[0].OriginalY.Value);
            Assert.Equal(0, vertices[0].OriginalX.Value);
        }
}
}
