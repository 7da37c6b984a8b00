/*
 * Checks that the provider's factory maps a primitive's host object id to the matching data object
 * type for lines, pins and sheet names. Each primitive is made by Selected with only
 * GetState_ObjectId answered.
 */
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace InteractiveProperties.Tests
{
    [Collection("SCH")]
    public class SchObjectIdTests
    {
        private static T Selected<T>(TObjectId kind) where T : class
        {
            // T is the typed interface, and IGraphicalObject is added to the same object.
            var primitive = HostObject.Create<T>(typeof(IGraphicalObject));
            HostObject.Answer(primitive, "GetState_ObjectId", kind);
            return primitive;
        }

        /// <summary>The host names a primitive's kind; the data objects give it as a number: the two must meet.</summary>
        [Fact]
        public void ASelectedLinePinAndSheetNameReachTheirDataObjects()
        {
            // The provider wraps a freshly built factory, with a view provider host object and
            // null as its last argument.
            var provider = new SchPropertyProvider(SchParameterTests.Factory(), HostObject.Create<ISchViewProvider>(), null);

            Assert.IsType<SchLineDataObject>(provider.CreateDataObjectFromExternalObject(Selected<ISch_Line>(TObjectId.eLine)));
            Assert.IsType<SchPinDataObject>(provider.CreateDataObjectFromExternalObject(Selected<ISch_Pin>(TObjectId.ePin)));
            Assert.IsType<SchSheetNameDataObject>(provider.CreateDataObjectFromExternalObject(Selected<ISch_SheetName>(TObjectId.eSheetName)));
        }
    }
}
