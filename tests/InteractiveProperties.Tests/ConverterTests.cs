/*
 * Checks the Converter helpers: parsing values with a unit suffix, converting between internal
 * units, mils and millimetres, engineering-notation text, and time strings in picoseconds.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void ParsesMilsAndMillimetresAndRejectsOtherText()
        {
            var measurement = MeasurementSystem.Metric;
            string value = null;
            // A leading space and the "mils" suffix are accepted. The suffix switches the
            // measurement to Imperial, and value keeps only the number text.
            Assert.True(Converter.ParseValueFromString(" 12.5 mils", ref measurement, ref value));
            Assert.Equal(MeasurementSystem.Imperial, measurement);
            Assert.Equal("12.5", value);

            // The "mm" suffix switches the measurement back to Metric, and the minus sign stays in
            // the value.
            Assert.True(Converter.ParseValueFromString("-3mm", ref measurement, ref value));
            Assert.Equal(MeasurementSystem.Metric, measurement);
            Assert.Equal("-3", value);

            measurement = MeasurementSystem.Imperial;
            // Without a unit the parse fails and leaves the measurement as it was.
            Assert.False(Converter.ParseValueFromString("7", ref measurement, ref value));
            Assert.Equal(MeasurementSystem.Imperial, measurement);

            // An unknown unit throws FormatException instead of returning false.
            Assert.Throws<FormatException>(() => Converter.ParseValueFromString("7 inch", ref measurement, ref value));
        }

        [Fact]
        public void ConvertsBetweenInternalUnitsMilsAndMillimetres()
        {
            // One mil is 10000 internal units. One millimetre is 1/0.0254 = 39.370079 mils, and
            // times 10000 that is 393700.79, rounded to 393701.
            Assert.Equal(10000L, Converter.MeasurementSystemToInternal(1m, MeasurementSystem.Imperial));
            Assert.Equal(393701L, Converter.MeasurementSystemToInternal(1m, MeasurementSystem.Metric));
            Assert.Equal(2.5m, Converter.InternalToMeasurementSystem(25000, MeasurementSystem.Imperial));
            // 10000 internal units are 1 mil, which is 0.0254 mm. Likewise 1000 mils are 25.4 mm.
            Assert.Equal(0.0254m, Converter.InternalToMeasurementSystem(10000, MeasurementSystem.Metric));
            Assert.Null(Converter.InternalToMeasurementSystem(null, MeasurementSystem.Metric));
            Assert.Equal(25.4m, Converter.ConvertBetweenMeasurementSystems(1000m, MeasurementSystem.Imperial, MeasurementSystem.Metric));
            Assert.Equal("mil", Converter.GetMeasurementUnitName(MeasurementSystem.Imperial));
            Assert.Equal(MeasurementSystem.Imperial, Converter.SchematicUnitsToMeasurementSystem(Rt_Schematic.TUnit.eDXP));
            // 5 is outside the enumeration, so the conversion throws.
            Assert.Throws<UnexpectedCaseException>(() => Converter.MeasurementSystemToUnits((MeasurementSystem)5));
        }

        [Fact]
        public void EngineeringNotationRoundTrips()
        {
            // 4700 is written with the k prefix as 4.7k, 50 needs no prefix, and 2.2e-6 takes u.
            Assert.Equal("4.7k", Converter.FloatToEng(4700));
            Assert.Equal("50", Converter.FloatToEng(50));
            Assert.Equal("2.2u", Converter.FloatToEng(2.2e-6));
            // The upper-case K is read as kilo and the trailing s is dropped. The comparison
            // allows six decimal places.
            Assert.True(Converter.EngToFloat("4.7Ks", out var kilo));
            Assert.Equal(4700, kilo, 6);
            Assert.True(Converter.EngToFloat("15ns", out var nano));
            Assert.Equal(15e-9, nano, 15);
            Assert.True(Converter.EngToFloat("12s", out var plain));
            Assert.Equal(12, plain);
            // An unknown prefix and the empty string both fail.
            Assert.False(Converter.EngToFloat("3Xs", out _));
            Assert.False(Converter.EngToFloat("", out _));
        }

        [Fact]
        public void TimeStringsAreReadAsPicoseconds()
        {
            // 2 ns is 2000 ps, and 5 ps is read and written back unchanged.
            Assert.Equal(2000m, Converter.StrToTime("2ns"));
            Assert.Equal(5m, Converter.StrToTime("5ps"));
            Assert.Equal("5ps", Converter.TimeToStr(5m));
        }
    }
}
