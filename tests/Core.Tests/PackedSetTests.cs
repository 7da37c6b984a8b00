/*
 * Checks TAllowedNetworkAreas, a packed set of TAllowedNetworkArea values: membership, listing,
 * setting a value and equality by content.
 */
using RT_NetworkActivityMonitor.Common;
using Xunit;

namespace Core.Tests
{
    public class PackedSetTests
    {
        [Fact]
        public void PackedSetHoldsItsValuesAndComparesByBytes()
        {
            var areas = new TAllowedNetworkAreas(TAllowedNetworkArea.anaBrowser_Selection);
            Assert.True(areas.ContainsValue(TAllowedNetworkArea.anaBrowser_Selection));
            Assert.Equal(new[] { TAllowedNetworkArea.anaBrowser_Selection }, areas.GetValues());
            Assert.Equal(new TAllowedNetworkAreas(TAllowedNetworkArea.anaBrowser_Selection), areas);
            // A set from the parameterless constructor differs from any allocated set.
            Assert.NotEqual(new TAllowedNetworkAreas(), areas);

            // An empty array gives an allocated, empty set; after Set it equals areas under ==.
            var empty = new TAllowedNetworkAreas(new TAllowedNetworkArea[0]);
            Assert.False(empty.ContainsValue(TAllowedNetworkArea.anaBrowser_Selection));
            empty.Set(TAllowedNetworkArea.anaBrowser_Selection);
            Assert.True(empty == areas);
        }

        [Fact]
        public void UnallocatedSetsNeverCompareEqual()
        {
            // Unallocated sets differ even from each other and hash to 0.
            Assert.False(new TAllowedNetworkAreas() == new TAllowedNetworkAreas());
            Assert.Equal(0, new TAllowedNetworkAreas().GetHashCode());
        }
    }
}
