/*
 * Checks how the PCB provider and its data object factory turn selected host primitives into data
 * objects and write edits back. The factory learns its data object types from the plug-in
 * container's ResolveAll answer. It picks one by the primitive's object ID and the host interfaces
 * it implements, and a kind with no registered type gets null. The provider tests go through
 * ApplyChangesFromDataObject. The last test reads outline vertices from a CSV file in imperial
 * units and rejects a row with a non-numeric field.
 */
using System;
using System.IO;
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.OutlineVertices;
using RT_PCB;
using Xunit;
using Melnotro.Designer.InteractiveProperties.Providers.PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace IppProviders.Tests
{
    public class PcbDataModelTests
    {
        /// <summary>
        /// Builds the provider the way its configurator wires it: the factory learns the data
        /// object types from the plug-in container. The view provider, which part 113 supplies, is a
        /// stand-in, and the host's view service holds a Windows Forms element host that Mono cannot
        /// load, so it is left out.
        /// </summary>
        private static IPropertyProvider CreatePcbProvider()
        {
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            // Only track and via data objects are registered, so this provider can wrap just those
            // two kinds.
            HostObject.Answer(pluginContainer, "ResolveAll", new IDataObject[] { new PcbTrackDataObject(), new PcbViaDataObject() });
            var factory = new PcbDataObjectFactory(pluginContainer, HostObject.Create<IPcbDataObjectHelper>());
            // The provider type is looked up by its full name in the factory's assembly. GetType
            // returns null if that name is not found there, and CreateInstance then throws.
            var providerType = typeof(PcbDataObjectFactory).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Providers.PCB.PcbPropertyProvider");
            return (IPropertyProvider)Activator.CreateInstance(providerType, factory, HostObject.Create<IPcbViewProvider>(), null);
        }

        [Fact]
        public void ProviderWrapsASelectedTrackAndAppliesAWidthChangeBack()
        {
            var provider = CreatePcbProvider();
            Assert.Equal("PCB", provider.Id);

            var track = HostObject.Create<IPCB_Track>(typeof(IPCB_Primitive2));
            // The object ID is what the factory selects the data object by.
            HostObject.Answer(track, "GetState_ObjectID", TObjectId.eTrackObject);
            var postProcessed = 0;
            // Counts the calls, so the test can require at least one post-process after the change
            // is applied.
            HostObject.Answer(track, "Import_FromUser_PostProcess", a => { postProcessed++; return null; });

            Assert.IsType<PcbTrackDataObject>(provider.CreateDataObjectFromExternalObject(track));

            // A data object built from a copy of the track; the edit made in the lambda must still
            // reach the original track once it is applied.
            var copy = (PcbTrackDataObject)provider.CreateDataObjectFromCopyOfExternalObject(track);
            provider.ApplyChangesFromDataObject(track, copy, () => copy.Width = 120);

            Assert.Equal(120, track.GetState_Width());
            Assert.True(postProcessed > 0);
        }

        [Fact]
        public void ProviderWrapsASelectedViaAndAppliesAHoleSizeChangeBack()
        {
            var provider = CreatePcbProvider();
            var via = HostObject.Create<IPCB_Via>(typeof(IPCB_Primitive2));
            HostObject.Answer(via, "GetState_ObjectID", TObjectId.eViaObject);
            // The via reports a hole size of 12, which the data object must read when it is
            // created.
            HostObject.Answer(via, "GetState_HoleSize", 12);

            var dataObject = Assert.IsType<PcbViaDataObject>(provider.CreateDataObjectFromExternalObject(via));
            Assert.Equal(12, dataObject.HoleSize);

            // The lambda sets 30 on the data object, and applying must write that value to the
            // host via.
            provider.ApplyChangesFromDataObject(via, dataObject, () => dataObject.HoleSize = 30);
            Assert.Equal(30, via.GetState_HoleSize());
        }

        [Fact]
        public void EachSelectedKindReachesTheDataObjectOfItsHostIdAndABoardRegionItsOwn()
        {
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(pluginContainer, "ResolveAll", new IDataObject[] { new PcbTextDataObject(), new PcbArcDataObject(), new PcbFillDataObject(), new PcbRegionDataObject(), new PcbBoardRegionDataObject() });
            var factory = new PcbDataObjectFactory(pluginContainer, HostObject.Create<IPcbDataObjectHelper>());
            // Creates a host object of interface T that reports the given object ID and is
            // answered nothing else.
            object Primitive<T>(TObjectId id) where T : class
            {
                var primitive = HostObject.Create<T>();
                HostObject.Answer(primitive, "GetState_ObjectID", id);
                return primitive;
            }

            Assert.IsType<PcbTextDataObject>(factory.CreateDataObjectFromExternalObject(Primitive<IPCB_Text>(TObjectId.eTextObject)));
            Assert.IsType<PcbArcDataObject>(factory.CreateDataObjectFromExternalObject(Primitive<IPCB_Arc>(TObjectId.eArcObject)));
            Assert.IsType<PcbFillDataObject>(factory.CreateDataObjectFromExternalObject(Primitive<IPCB_Fill>(TObjectId.eFillObject)));
            // The region and the board region both report eRegionObject, so only the interface
            // each implements separates IPCB_Region2 from IPCB_BoardRegion.
            Assert.IsType<PcbRegionDataObject>(factory.CreateDataObjectFromExternalObject(Primitive<IPCB_Region2>(TObjectId.eRegionObject)));
            Assert.IsType<PcbBoardRegionDataObject>(factory.CreateDataObjectFromExternalObject(Primitive<IPCB_BoardRegion>(TObjectId.eRegionObject)));
            // No pad data object is registered, so a pad gets null rather than an exception.
            Assert.Null(factory.CreateDataObjectFromExternalObject(Primitive<IPCB_Pad>(TObjectId.ePadObject)));
        }

        [Fact]
        public void ASelectedKindIsSupportedExactlyWhenTheFactoryWouldWrapIt()
        {
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(pluginContainer, "ResolveAll", new IDataObject[] { new PcbBoardRegionDataObject() });
            var factory = new PcbDataObjectFactory(pluginContainer, HostObject.Create<IPcbDataObjectHelper>());
            object Live<T>() where T : class
            {
                var primitive = HostObject.Create<T>();
                HostObject.Answer(primitive, "GetState_ObjectID", TObjectId.eRegionObject);
                // A non-zero address; the split plane tests show that a plane with no address
                // answered is treated as gone.
                HostObject.Answer(primitive, "I_ObjectAddress", new IntPtr(1));
                return primitive;
            }

            Assert.True(factory.IsPrimitiveSupported(Live<IPCB_BoardRegion>()));
            // Both report eRegionObject, but only the board region data object is registered, so
            // the plain region is not supported.
            Assert.False(factory.IsPrimitiveSupported(Live<IPCB_Region2>()));
        }

        [Fact]
        public void OutlineVerticesAreReadFromCsvAndAMalformedRowIsRejected()
        {
            // A temporary file, deleted in finally even if an assertion throws.
            var path = Path.GetTempFileName();
            try
            {
                // A header row and three vertices; the header is not returned as a vertex, so
                // three vertices are expected.
                File.WriteAllLines(path, new[] { "Index,X,Y,Angle", "0,0,0,0", "1,10,0,90", "2,10,20,0" });
                var vertices = OutlineVerticesHelper.GetVerticesFromCsv(path, MeasurementSystem.Imperial);
                Assert.Equal(3, vertices.Count);
                // X of vertex 1 is 10 in imperial units and is compared after the same conversion
                // to internal units; the angle of 90 is kept as written.
                Assert.Equal(Converter.MeasurementSystemToInternal(10, MeasurementSystem.Imperial), (long)vertices[1].X);
                Assert.Equal(90, vertices[1].Angle);

                // The second data row holds "ten" where X should be a number.
                File.WriteAllLines(path, new[] { "Index,X,Y,Angle", "0,0,0,0", "1,ten,0,0", "2,10,20,0" });
                var error = Assert.Throws<InvalidDataException>(() => OutlineVerticesHelper.GetVerticesFromCsv(path, MeasurementSystem.Imperial));
                // The message must name line number 2 for the row holding "ten".
                Assert.Contains("line number 2", error.Message);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
