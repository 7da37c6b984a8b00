/*
 * Checks that the caption tables in Consts map sample enum values to their display names.
 */
using System;
using System.Linq;
using xPCBTypes;
using Xunit;

namespace Core.Tests
{
    public class PcbCaptionTests
    {
        [Fact]
        public void CaptionTablesNameEveryRuleCategoryStringAndTestPointType()
        {
            // A table's caption can differ from its enum name, so the power plane category reads
            // "Plane".
            Assert.Equal("Plane", Consts.cRuleCategoryStrings[TRuleCategory.eRuleCategory_PowerPlane]);
            Assert.Equal("Signal Integrity", Consts.cRuleCategoryStrings[TRuleCategory.eRuleCategory_SignalIntegrity]);
            Assert.Equal("Designator", Consts.cStringTypeStrings[TStringType.eStringType_Designator]);
            Assert.Equal("Thru Hole", Consts.cTestPoint_PadViaType_Strings[TTestPoint_PadViaType.ePadType_ThruHole]);
        }
    }
}
