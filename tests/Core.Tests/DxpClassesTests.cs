/*
 * Checks small helpers: natural ordering of names, option path checks, host matching by domain
 * suffix and URI joining.
 */
using System;
using System.IO;
using System.Linq;
using Melnotro.Dxp.Classes;
using Xunit;

namespace Core.Tests
{
    public class DxpClassesTests
    {
        [Fact]
        public void NaturalSortOrdersDigitRunsByValue()
        {
            var names = new object[] { "R10", "R9", "C1", "R007", "R7" };
            Array.Sort(names, new AlphaNumericComparator());
            // Digit runs compare by value, so R9 sorts before R10; R7 and R007 share the value 7,
            // and R7 is expected first.
            Assert.Equal(new object[] { "C1", "R7", "R007", "R9", "R10" }, names);
            // A comparison with a non-string counts as equal.
            Assert.Equal(0, new AlphaNumericComparator().Compare("R1", 5));
            // A name sorts before a longer name it starts.
            Assert.True(new AlphaNumericComparator().Compare("R1", "R1A") < 0);
        }

        [Fact]
        public void OptionPathCheckRejectsEmptyNamesAndIllegalCharacters()
        {
            // A trailing slash and an empty string pass; an empty segment between slashes or a NUL
            // character throws ArgumentException.
            OptionsChecker.CheckFilePathName("projects/board/");
            OptionsChecker.CheckFilePathName("");
            Assert.Throws<ArgumentException>(() => OptionsChecker.CheckFilePathName("projects//board"));
            Assert.Throws<ArgumentException>(() => OptionsChecker.CheckFilePathName("board\0.pcb"));
            // Check wraps a checker and returns false instead of throwing.
            Assert.False(OptionsChecker.Check("Output path", "a//b", OptionsChecker.CheckFilePathName));
            Assert.True(OptionsChecker.Check("Output path", "a/b", OptionsChecker.CheckFilePathName));
        }

        [Fact]
        public void HostsMatchByDomainSuffix()
        {
            // The suffix match ignores case; a name that only contains the domain before other
            // text does not match.
            Assert.True(Hosts.IsA365Host("parts.OCTOPART.com"));
            Assert.False(Hosts.IsA365Host("octopart.com.evil"));
        }

        [Fact]
        public void UriAppendJoinsWithSingleSlashes()
        {
            // Slashes at the joins collapse to one, giving a single slash between segments.
            Assert.Equal("http://127.0.0.1/api/v1/items", new Uri("http://127.0.0.1/api/").Append("/v1/", "items").AbsoluteUri);
        }
    }
}
