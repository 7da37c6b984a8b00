/*
 * Tests the text converters for opacity, scale, ratio and schematic delay editors, in both
 * directions.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class ValueConverterTests
    {
        [Fact]
        public void OpacityIsEditedAsAPercentageAndKeepsTheLastValidValue()
        {
            var converter = new OpacityValueConverter();
            Assert.Equal("50%", converter.Convert(0.5f, null));
            Assert.Equal(0.25f, converter.ConvertBack("25%", null));
            // Unparsable text returns the last valid value, which is 0.5 from the Convert above,
            // so the converter keeps state between calls.
            Assert.Equal(0.5f, converter.ConvertBack("half", null));
        }

        [Fact]
        public void ScaleIsClampedAndRejectsText()
        {
            var converter = new ScaleValueConverter();
            // Scale is shown with three decimals.
            Assert.Equal("2.000", converter.Convert(2.0, null));
            // 0,05 reads as 0.05 with a comma decimal point, then is clamped up to the minimum of
            // 0.1.
            Assert.True(converter.TryConvertBack("0,05", out var clamped, out _));
            Assert.Equal(0.1, clamped);
            Assert.False(converter.TryConvertBack("big", out _, out var error));
            // The exact message is asserted, so changing its wording breaks this test.
            Assert.Equal("The input value is invalid", error);
        }

        [Fact]
        public void RatioTakesAnXSuffixOrAnExpressionButNoNegativeValue()
        {
            var converter = new RationValueConverter();
            // The X suffix is dropped and the comma read as a decimal point, which gives 1.5.
            Assert.Equal(1.5, (double)(SmartNumericValue<double>)converter.ConvertBack("1,5X", null));

            // The expression stays unevaluated until SetNumericParam gives the current value: !*3
            // with 2 is 6.
            var expression = (SmartNumericValue<double>)converter.ConvertBack("!*3", null);
            expression.SetNumericParam(2);
            Assert.Equal(6, (double)expression);

            // A negative ratio throws FormatException rather than being clamped.
            Assert.Throws<FormatException>(() => converter.ConvertBack("-2x", null));
        }

        [Fact]
        public void ASchematicDelayTypedWithItsUnitIsStoredInSeconds()
        {
            var converter = new Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters.SchematicDelayValueConverter();
            var metric = Melnotro.Designer.InteractiveProperties.Contracts.MeasurementSystem.Metric;
            // 15ps is stored in seconds and converts back to the same text.
            Assert.Equal("15ps", converter.Convert(converter.ConvertBack("15ps", metric), metric));
        }
    }
}
