/*
 * Checks the new-workflow PCB track width row against host tracks. DataObjects, which the other
 * PCB tests also use, points the global client at a PCB server double and builds a factory whose
 * only known data object is the given prototype. It then wraps each host primitive in an
 * initialized data object of type T, all on one shared imperial board. The test writes through the
 * row and reads the host widths back.
 */
using System;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbViewsNwbTests
    {
        internal static T[] DataObjects<T>(T prototype, TObjectId objectId, params IPCB_Primitive[] hostObjects) where T : BasePcbDataObject
        {
            var server = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface));
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PCB" ? server : null);

            var pluginContainer = HostObject.Create<IDependencyContainer>();
            // ResolveAll returns only the prototype, so the factory can make nothing else; the
            // cast to T below throws if the prototype is not a T.
            HostObject.Answer(pluginContainer, "ResolveAll", new IDataObject[] { prototype });
            var factory = new PcbDataObjectFactory(pluginContainer, HostObject.Create<IPcbDataObjectHelper>());
            var board = HostObject.Create<IPCB_Board>();
            HostObject.Answer(board, "GetState_DisplayUnit", TUnit.eImperial);
            // ConvertAll keeps order, so result[i] wraps hostObjects[i]; every host reports the
            // same object id and the same board.
            return Array.ConvertAll(hostObjects, h =>
            {
                HostObject.Answer(h, "GetState_ObjectID", objectId);
                HostObject.Answer(h, "GetState_Board", board);
                var dataObject = (T)factory.CreateDataObjectFromExternalObject(h);
                // Initialize runs before the object is returned, so callers get it ready to use.
                dataObject.Initialize();
                return dataObject;
            });
        }

        /// <summary>
        /// The same converter is given to the row and to the shared data, so both hold one
        /// instance.
        /// </summary>
        private static PcbPropertiesSharedData SharedData(LengthValueConverter lengthFormatter) =>
            new PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, lengthFormatter);

        [Fact]
        public void TrackWidthRowWritesTheTypedWidthToEverySelectedTrackAndRefusesText()
        {
            var hostTracks = new[] { HostObject.Create<IPCB_Track>(typeof(IPCB_Primitive2)), HostObject.Create<IPCB_Track>(typeof(IPCB_Primitive2)) };
            hostTracks[0].SetState_Width(50000);
            hostTracks[1].SetState_Width(80000);
            // The two widths differ, which is why the row starts with no defined value.
            var tracks = DataObjects(new PcbTrackDataObject(), TObjectId.eTrackObject, hostTracks);
            var lengthFormatter = new LengthValueConverter();
            var row = new TrackWidthViewModel(tracks, lengthFormatter, SharedData(lengthFormatter));

            Assert.False(row.ValueIsDefined);

            row.ValueString = "10mil";

            // Both tracks now hold 100000, the internal value the test expects for 10mil.
            Assert.All(hostTracks, t => Assert.Equal(100000, t.GetState_Width()));
            Assert.True(row.ValueIsDefined);
            // The row refuses text that is no length with the panel's validation error.
            Assert.Equal("ValidationException", Assert.ThrowsAny<Exception>(() => row.ValueString = "wide").GetType().Name);
            // The refused write leaves both widths at 100000.
            Assert.All(hostTracks, t => Assert.Equal(100000, t.GetState_Width()));
        }
    }
}
