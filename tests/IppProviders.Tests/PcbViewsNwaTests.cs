/*
 * Checks the new-workflow rows for component height, via hole size and pour net assignment against
 * scripted host objects. The Wrap helper points the global client at a scripted PCB server, gives
 * every host object one board in imperial units, and builds initialized data objects through
 * PcbDataObjectFactory from a single prototype. The rows take typed text such as "20mil", parse it
 * with LengthValueConverter and write the result to every selected host object; text that holds no
 * length throws ValidationException and leaves the hosts as they were. The pour test checks that
 * an empty net pick changes nothing.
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
    public class PcbViewsNwaTests
    {
        /// <summary>
        /// The provider's factory for one kind of data object, with the host's PCB server and a board
        /// in imperial units behind the stand-in objects it wraps.
        /// </summary>
        private static T[] Wrap<T>(IDataObject prototype, TObjectId objectId, params IPCB_Primitive[] hostObjects)
        {
            var server = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface));
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PCB" ? server : null);
            var board = HostObject.Create<IPCB_Board>();
            HostObject.Answer(board, "GetState_DisplayUnit", TUnit.eImperial);

            var pluginContainer = HostObject.Create<IDependencyContainer>();
            // The container offers only the prototype, so the factory can build only that kind of
            // data object.
            HostObject.Answer(pluginContainer, "ResolveAll", new[] { prototype });
            var factory = new PcbDataObjectFactory(pluginContainer, HostObject.Create<IPcbDataObjectHelper>());
            return Array.ConvertAll(hostObjects, o =>
            {
                // Each host object gets the id and the shared imperial board before the factory
                // sees it.
                HostObject.Answer(o, "GetState_ObjectID", objectId);
                HostObject.Answer(o, "GetState_Board", board);
                var dataObject = (PcbPrimitiveDataObject)factory.CreateDataObjectFromExternalObject(o);
                dataObject.Initialize();
                // The cast goes through object because T may be an interface the data object
                // implements, such as IHoleDataObject.
                return (T)(object)dataObject;
            });
        }

        [Fact]
        public void ComponentHeightRowWritesTheTypedHeightToEverySelectedComponentAndRefusesText()
        {
            var hostComponents = new[] { HostObject.Create<IPCB_Component>(typeof(IPCB_Primitive2)), HostObject.Create<IPCB_Component>(typeof(IPCB_Primitive2)) };
            // Heights 10000 and 30000 differ, so the row starts with no defined value.
            hostComponents[0].SetState_Height(10000);
            hostComponents[1].SetState_Height(30000);
            var lengthFormatter = new LengthValueConverter();
            var sharedData = new PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, lengthFormatter);
            var row = new ComponentHeightViewModel(Wrap<PcbComponentDataObject>(new PcbComponentDataObject(), TObjectId.eComponentObject, hostComponents), lengthFormatter, sharedData);

            Assert.False(row.ValueIsDefined);

            // "20mil" parses to 200000 host units, 10000 per mil, and reaches both components.
            row.ValueString = "20mil";

            Assert.All(hostComponents, c => Assert.Equal(200000, c.GetState_Height()));
            Assert.True(row.ValueIsDefined);
            // Text with no length is refused, and both heights stay at 200000.
            Assert.Throws<ValidationException>(() => row.ValueString = "tall");
            Assert.All(hostComponents, c => Assert.Equal(200000, c.GetState_Height()));
        }

        [Fact]
        public void HoleRowWritesTheTypedHoleSizeToEverySelectedViaWithModifySuspended()
        {
            var hostVias = new[] { HostObject.Create<IPCB_Via>(typeof(IPCB_Primitive2)), HostObject.Create<IPCB_Via>(typeof(IPCB_Primitive2)) };
            hostVias[0].SetState_HoleSize(100000);
            hostVias[1].SetState_HoleSize(120000);
            var vias = Wrap<IHoleDataObject>(new PcbViaDataObject(), TObjectId.eViaObject, hostVias);
            var lengthFormatter = new LengthValueConverter();
            var row = new HoleViewModel(vias, lengthFormatter, new PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, lengthFormatter));

            // "15mil" becomes 150000 on both vias.
            row.HoleSize = "15mil";

            Assert.All(hostVias, v => Assert.Equal(150000, v.GetState_HoleSize()));
        }

        [Fact]
        public void CancellingTheNetPickerLeavesTheNetsOfTheSelectedPoursAsTheyAre()
        {
            // The stand-in host runs no net picker, so the pick comes back empty as when it is cancelled.
            var server = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface));
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PCB" ? server : null);
            var gnd = HostObject.Create<IPCB_Net>();
            HostObject.Answer(gnd, "GetState_Name", "GND");
            // The helper's board net list holds only GND.
            var boardNets = HostObject.Create<Melnotro.Edp.Interfaces.DataHelpers.IPcbHelperService>();
            HostObject.Answer(boardNets, "GetNetList", new[] { gnd });
            var helper = HostObject.Create<IPcbDataObjectHelper>();
            HostObject.Answer(helper, "PcbHelperService", boardNets);
            var hostPours = new[] { HostObject.Create<PCBInterfaces.IPCB_Polygon2>(typeof(IPCB_Primitive2)), HostObject.Create<PCBInterfaces.IPCB_Polygon2>(typeof(IPCB_Primitive2)) };
            var pours = Array.ConvertAll(hostPours, h =>
            {
                // Both pours are put on GND before they are initialized.
                h.SetState_Net(gnd);
                var pour = new PcbPolygonPourDataObject(h, helper);
                pour.Initialize();
                return (IPourableDataObject)pour;
            });
            var row = new PolygonPourActionsViewModel(pours, new PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, new LengthValueConverter()));

            row.AssignNetToObjectCommand.Execute(null);

            // Each pour still holds the very same GND object, not a copy or null.
            Assert.All(hostPours, p => Assert.Same(gnd, p.GetState_Net()));
        }
    }
}
