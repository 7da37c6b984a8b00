/*
 * Checks how a track data object picks its type id and how the track view model shows and writes a
 * width across a selection. The first test registers only the keepout id in a DataStorage, so only
 * a keepout selection goes to the new workflow, while a wirebond reports its own id. The second
 * wraps three host tracks, reads the summarized width and writes a new one back to all of them.
 */
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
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
            // Only the keepout id is registered, with typeof(object) as its type.
            storage.RegisterDataObject(PcbTrackDataObject.PcbTrackKeepOutDataObjectType, typeof(object));

            var keepout = HostObject.Create<IPCB_Track>();
            // Keepout is read from GetState_IsKeepout; the plain track leaves it unscripted.
            HostObject.Answer(keepout, "GetState_IsKeepout", true);
            var plain = HostObject.Create<IPCB_Track>();
            // A wirebond is a track that also implements IPCB_Wirebond.
            var wirebond = HostObject.Create<IPCB_Track>(typeof(IPCB_Wirebond));

            // A null helper is enough to construct these data objects.
            Assert.True(storage.IsSelectionSetForNewWorkflow(new IDataObject[] { new PcbTrackDataObject(keepout, null) }));
            Assert.False(storage.IsSelectionSetForNewWorkflow(new IDataObject[] { new PcbTrackDataObject(plain, null) }));
            Assert.Equal(PcbTrackDataObject.PcbWirebondDataObjectType, new PcbTrackDataObject(wirebond, null).ObjectTypeId);
        }

        /// <summary>
        /// Tracks of 25, 25 and 30 mil show the first width, not defined for the selection; a new
        /// width reaches every track, and then it is defined.
        /// </summary>
        [Fact]
        public void TracksOfTwoWidthsShowTheFirstAsNotDefinedAndAnEditReachesEveryTrack()
        {
            // Host widths 250000, 250000 and 300000, the 25, 25 and 30 mil of the summary.
            var tracks = new[] { 250000, 250000, 300000 }.Select(width =>
            {
                var track = HostObject.Create<IPCB_Track>(typeof(IPCB_Primitive2));
                HostObject.Answer(track, "GetState_ObjectID", TObjectId.eTrackObject);
                track.SetState_Width(width);
                return track;
            }).ToList();
            var viewModel = new PcbTrackViewModel(HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>());
            viewModel.DataObjects = tracks.Select(track => new PcbTrackDataObject(track, HostObject.Create<IPcbDataObjectHelper>())).ToList();
            // The Width property descriptor, needed to ask whether its value is defined.
            var width = viewModel.GetPropertyByName(nameof(viewModel.Width));

            // The first track's 250000 is shown, but since 300000 differs the value is not
            // defined.
            Assert.Equal(250000, (int)viewModel.Width);
            Assert.False(viewModel.GetPropertyValueDefined(width));
            Assert.Equal("Track", viewModel.DataObjectTypeDisplayName);

            // Writing 200000 reaches every host track, and once all agree the value counts as
            // defined.
            viewModel.Width = 200000;
            Assert.All(tracks, track => Assert.Equal(200000, track.GetState_Width()));
            Assert.True(viewModel.GetPropertyValueDefined(width));
        }
    }
}
