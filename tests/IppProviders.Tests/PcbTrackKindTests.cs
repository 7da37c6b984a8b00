using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbTrackKindTests
    {
        /// <summary>
        /// A keepout track and a wirebond are shown with the properties registered under their own
        /// ids, not under the track type's.
        /// </summary>
        [Fact]
        public void TrackIsLookedUpUnderTheIdOfItsKind()
        {
            var storage = new DataStorage();
            storage.RegisterDataObject(PcbTrackDataObject.PcbTrackKeepOutDataObjectType, typeof(object));

            var keepout = HostObject.Create<IPCB_Track>();
            HostObject.Answer(keepout, "GetState_IsKeepout", true);
            var plain = HostObject.Create<IPCB_Track>();
            var wirebond = HostObject.Create<IPCB_Track>(typeof(IPCB_Wirebond));

            Assert.True(storage.IsSelectionSetForNewWorkflow(new IDataObject[] { new PcbTrackDataObject(keepout, null) }));
            Assert.False(storage.IsSelectionSetForNewWorkflow(new IDataObject[] { new PcbTrackDataObject(plain, null) }));
            Assert.Equal(PcbTrackDataObject.PcbWirebondDataObjectType, new PcbTrackDataObject(wirebond, null).ObjectTypeId);
        }
    }
}
