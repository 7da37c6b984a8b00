/*
 * Checks that Pack turns joined version items into different text that Unpack restores exactly,
 * non-ASCII characters included, that null and empty both map to empty, and that malformed input
 * raises FormatException.
 */
using System;
using Melnotro.Sch.Core.FileVersionInfo;
using Xunit;

namespace Sch.Tests
{
    public class FileVersionInfoUtilsTests
    {
        [Fact]
        public void PackedItemsUnpackToTheSameTextAndEmptyStaysEmpty()
        {
            var items = string.Join(FileVersionInfoUtils.ItemSeparator, "a1b2|5|20.0|Ports ü", "c3d4|6|21.0|Harness");

            var packed = FileVersionInfoUtils.Pack(items);

            Assert.NotEqual(items, packed);
            Assert.Equal(items, FileVersionInfoUtils.Unpack(packed));
            Assert.Equal(string.Empty, FileVersionInfoUtils.Pack(null));
            Assert.Equal(string.Empty, FileVersionInfoUtils.Unpack(string.Empty));
            Assert.Throws<FormatException>(() => FileVersionInfoUtils.Unpack("not base64!"));
        }
    }
}
