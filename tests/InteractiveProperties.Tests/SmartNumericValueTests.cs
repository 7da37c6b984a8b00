/*
 * Tests smart numeric input, where typed text may be a number or an expression and ! stands for
 * the current value.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class SmartNumericValueTests
    {
        [Fact]
        public void TypedExpressionsApplyToEachCurrentValue()
        {
            var converter = new SmartNumericDoubleConverter();

            // !*2 over 1.5 and 4 gives 3 and 8, one result for each current value.
            Assert.True(converter.TryConvertBack("!*2", new List<double> { 1.5, 4 }, out var doubled, out _));
            Assert.Equal(new[] { 3.0, 8.0 }, doubled);

            // The comma reads as a decimal point, so 2*(1+2.5) is 7; the 100 goes unused because
            // there is no !.
            Assert.True(converter.TryConvertBack("2*(1+2,5)", 100, out var evaluated, out _));
            Assert.Equal(7, evaluated);

            Assert.False(converter.TryConvertBack("abc", 1, out _, out var error));
            Assert.NotNull(error);
        }

        [Fact]
        public void AnExpressionFallsBackToTheStoredNumberWhenItCannotBeComputed()
        {
            var value = new SmartNumericValue<double>("!+1", 4, new SpecialSymbolConverter(true));
            Assert.Equal(5, (double)value);

            // !+ can't be computed, so the cast returns the stored 4.
            value.Expression = "!+";
            Assert.Equal(4, (double)value);

            Assert.Equal(3, (double)new SmartNumericValue<double>(3));
        }
    }
}
