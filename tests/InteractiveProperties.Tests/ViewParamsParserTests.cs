/*
 * Checks how ViewParamsParser.Parse reads a bar-separated string of key=value pairs.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class ViewParamsParserTests
    {
        [Fact]
        public void ReadsTrimmedPairsAndSkipsMalformedOnes()
        {
            // Spaces around keys and values are trimmed, SetFocus and A=B=C are dropped, and the
            // second Action loses to the first.
            var parameters = ViewParamsParser.Parse("Action=Show| DocKind = PCB |SetFocus|A=B=C|Action=Toggle");

            Assert.Equal(new Dictionary<string, string> { { "Action", "Show" }, { "DocKind", "PCB" } }, parameters);
            Assert.Empty(ViewParamsParser.Parse(null));
        }
    }
}
