/*
 * Checks MapAlignmentToJustification in both directions. A pair of vertical and horizontal
 * alignments maps to one TextJustification and back, any horizontal stretch maps to Manual, Manual
 * maps back to a vertical stretch, and a pair the mapping does not hold throws
 * KeyNotFoundException rather than falling back.
 */
using System.Collections.Generic;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbViewsClsTests
    {
        [Fact]
        public void TextAlignmentTurnsIntoAJustificationAndBackAndAnyStretchIsManual()
        {
            Assert.Equal(TextJustification.CenterLeft, MapAlignmentToJustification.GetJustification(AlignmentVertical.Center, AlignmentHorizontal.Left));
            Assert.Equal(AlignmentVertical.Bottom, MapAlignmentToJustification.GetAlignmentVertical(TextJustification.BottomRight));
            Assert.Equal(AlignmentHorizontal.Right, MapAlignmentToJustification.GetAlignmentHorizontal(TextJustification.BottomRight));

            // Horizontal stretch gives Manual whatever the vertical part is, as Top and Center
            // both show.
            Assert.Equal(TextJustification.Manual, MapAlignmentToJustification.GetJustification(AlignmentVertical.Top, AlignmentHorizontal.Stretch));
            Assert.Equal(TextJustification.Manual, MapAlignmentToJustification.GetJustification(AlignmentVertical.Center, AlignmentHorizontal.Stretch));
            Assert.Equal(AlignmentVertical.Stretch, MapAlignmentToJustification.GetAlignmentVertical(TextJustification.Manual));
            // Middle with Left is not a key of the mapping, so the lookup throws.
            Assert.Throws<KeyNotFoundException>(() => MapAlignmentToJustification.GetJustification(AlignmentVertical.Middle, AlignmentHorizontal.Left));
        }
    }
}
