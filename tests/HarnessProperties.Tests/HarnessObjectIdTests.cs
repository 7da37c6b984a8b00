using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Rt_Schematic;
using Xunit;

namespace HarnessProperties.Tests
{
    public partial class HarnessPropertyProviderTests
    {
        /// <summary>The host names a harness primitive's kind; the harness data objects give it as a number: the two must meet.</summary>
        [Fact]
        public void ASelectedHarnessBundleAndHarnessPinReachTheirDataObjects()
        {
            var provider = Provider();

            Assert.IsType<SchHarnessBundleDataObject>(provider.CreateDataObjectFromExternalObject(Primitive<ISch_HarnessBundle>((int)TObjectId.eHarnessBundle)));
            Assert.IsType<SchHarnessPinDataObject>(provider.CreateDataObjectFromExternalObject(Primitive<ISch_HarnessPin>((int)TObjectId.eHarnessPin)));
        }
    }
}
