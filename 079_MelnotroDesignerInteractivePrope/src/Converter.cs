/*
 * Converts between internal integer coordinates, millimetres and mils, squares and areas,
 * schematic display values, time strings, engineering-notation numbers, unit names and the PCB and
 * schematic unit enums. The board scale is 10000 internal units per mil, and millimetres are
 * reached through 0.0254 mm per mil. UnitToInternal and InternalToBoardUnit apply that scale in
 * each direction, and every public method to or from internal length, square or area units goes
 * through one of them after MeasurementSystemToUnits picks the board unit. Schematic display
 * values use the separate schDiv scale.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;
using Rt_Schematic;
using TUnit = RT_PCB.TUnit;

namespace Melnotro.Designer.InteractiveProperties.Common;

public static class Converter
{
    /// <summary>
    /// There are 100000 internal schematic units per display unit, so display 1.5 becomes 150000.
    /// </summary>
    static int schDiv = 10 * 10000;

    /*
       Converts a string to a specified length using the specified length measurement system
   */
    public static bool ParseValueFromString(string strValue, ref MeasurementSystem measurement, ref string value)
    {
        //Initialize regex expression
        Regex loRegEx = new Regex("^\\s*(?<digit>-?\\d*\\.?\\d+)\\s*(?i)(?<measurement>mms|mm|mils|mil|ps)?\\s*$");
        //Match textbox text to regex expression
        Match loMatch = loRegEx.Match(strValue);
        // Input that is not an optional minus sign, a decimal number and an optional mm, mms,
        // mils, mil or ps suffix (any case, with optional surrounding whitespace) throws here
        // instead of returning false.
        if ((null == loMatch) || (loMatch != null && !loMatch.Success))
        {
            throw new FormatException("The input value is invalid");
        }
        // value is set from the numeric text before the suffix is checked, so it is filled in even
        // when the method returns false. For example, " 1.5 MM " gives "1.5".
        value = loMatch.Groups["digit"].Value;
        string strMeasurement = loMatch.Groups["measurement"].Value;
        // "ps" is grouped with the metric suffixes and selects Metric.
        if (string.Equals(strMeasurement, "mm", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(strMeasurement, "mms", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(strMeasurement, "ps", StringComparison.OrdinalIgnoreCase))
        {
            measurement = MeasurementSystem.Metric;
            return true;
        }

        if (string.Equals(strMeasurement, "mil", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(strMeasurement, "mils", StringComparison.OrdinalIgnoreCase))
        {
            measurement = MeasurementSystem.Imperial;
            return true;
        }

        // With no suffix, measurement is left as the caller passed it and the result is false. For
        // example, "12" gives value "12" and returns false.
        return false;
    }

    /// <summary>
    /// Convert from internal units to the specified units.
    /// </summary>
    /// <param name="value">Value to convert</param>
    /// <param name="measurementSystem">Unit type</param>
    /// <returns>Converted value</returns>
    public static decimal? InternalToMeasurementSystem(long? value, MeasurementSystem measurementSystem)
    {
        // A null value stays null. For example, 25400 internal units give 2.54 in Imperial or
        // 0.064516 in Metric.
        return InternalToBoardUnit((decimal?)value, MeasurementSystemToUnits(measurementSystem));
    }

    /// <summary>
    /// Divides by 10000 to get mils, and for metric also multiplies by 0.0254 mm per mil. For
    /// example, 10000 internal units are 1 mil or 0.0254 mm.
    /// </summary>
    static decimal? InternalToBoardUnit(decimal? value, TUnit unit)
    {
        if (value == null)
        {
            return null;
        }

        switch (unit)
        {
            case TUnit.eMetric:
                return value.Value * 0.0254m / 10000;

            case TUnit.eImperial:
                return value.Value / 10000;

            default:
                throw new Exception("Unknown unit value");
        }
    }

    static decimal? InternalToSchematicUnit(decimal? value, Rt_Schematic.TUnit unit)
    {
        if (value == null)
        {
            return null;
        }

        switch (unit)
        {
            case Rt_Schematic.TUnit.eMil:
                return value.Value / 10000;

            case Rt_Schematic.TUnit.eMM:
                return value.Value * 0.0254m / 10000;

            case Rt_Schematic.TUnit.eDXP:
                return value.Value / 100000;
        }

        throw new Exception("Unknown unit value");
    }

    /// <summary>
    /// A Metric input is taken as millimetres and multiplied by about 39.37 mils per mm. Any other
    /// input is taken as mils and multiplied by 0.0254 mm per mil. For example, 1 Metric becomes
    /// 39.370... Imperial.
    /// </summary>
    public static decimal ConvertBetweenMeasurementSystems(decimal value, MeasurementSystem inMeasurementSystem, MeasurementSystem outMeasurementSystem)
    {
        if (outMeasurementSystem == inMeasurementSystem)
        {
            return value;
        }

        switch (inMeasurementSystem)
        {
            case MeasurementSystem.Metric: return value * 39.370078740157480314960629921m;
            default: return value * 0.0254m;
        }
    }

    // Convert from internal units to measurementSystem for Area
    public static decimal? InternalAreaToMeasurementSystem(decimal? value, MeasurementSystem measurementSystem)
    {
        int mulith = 1000; // to "mismatch" Metric & Imperial system

        if (value == null)
        {
            return null;
        }

        // Negative areas are clamped to 0 before the square root.
        if (value < 0)
        {
            return 0;
        }

        // The square root turns the area into a side length so the linear scale can be reused, and
        // squaring at the end turns it back into an area. The root is taken as a double, so very
        // large values lose decimal precision.
        decimal? SquareRootInternal = InternalToBoardUnit((decimal)Math.Sqrt((double) value.Value), MeasurementSystemToUnits(measurementSystem));

        switch (measurementSystem)
        {
            case MeasurementSystem.Metric:
                break;

            case MeasurementSystem.Imperial:
                // Dividing the side by 1000 turns mils into inches, matching the "sq.inch" name.
                // For example, 1e8 internal gives a side of 10000, which is 1 mil or 0.001 inch,
                // so the result is 1e-6 sq.inch; Metric gives 0.0254 mm squared, which is
                // 0.00064516 sq.mm.
                SquareRootInternal = SquareRootInternal / mulith;
                break;

            default:
                throw new UnexpectedCaseException();
        }

        return SquareRootInternal * SquareRootInternal;
    }

    // Convert from measurementSystem to internal units for Area
    public static decimal MeasurementSystemToInternalArea(decimal value, MeasurementSystem measurementSystem)
    {
        int mulith = 1000; // to "mismatch" Metric & Imperial system

        // A negative value gives NaN here, and converting NaN to decimal below throws
        // OverflowException.
        double SquareRootInternal = Math.Sqrt((double) value);

        switch (measurementSystem)
        {
            case MeasurementSystem.Metric:
                break;

            case MeasurementSystem.Imperial:
                // This reverses the inch scaling in InternalAreaToMeasurementSystem. For example,
                // 1 sq.inch gives a side of 1000 mil, which is 1e7 internal units, so the internal
                // area is 1e14.
                SquareRootInternal = SquareRootInternal * mulith;
                break;

            default:
                throw new UnexpectedCaseException();
        }

        decimal param = UnitToInternal((decimal)SquareRootInternal, MeasurementSystemToUnits(measurementSystem));
        return param * param;
    }

    // Convert from internal units to measurementSystem for Square
    public static decimal? InternalSquareToMeasurementSystem(decimal? value, MeasurementSystem measurementSystem)
    {
        // Null stays null. There is no negative clamp and no inch scaling here, so results are in
        // sq.mm or sq.mil; for example, 1e8 internal gives 1 sq.mil. A negative value fails when
        // its NaN root is converted to decimal.
        if (value == null)
        {
            return null;
        }

        // Convert from MM2 to MM
        decimal? SquareRootInternal = InternalToBoardUnit((decimal)Math.Sqrt((double) value.Value), MeasurementSystemToUnits(measurementSystem));

        return SquareRootInternal * SquareRootInternal;
    }

    // Convert from measurementSystem to internal units for Square
    public static decimal MeasurementSystemToInternalSquare(decimal value, MeasurementSystem measurementSystem)
    {
        // This reverses InternalSquareToMeasurementSystem. For example, 1 sq.mil gives a side of
        // 10000 internal units and a result of 1e8.
        decimal param = UnitToInternal((decimal)Math.Sqrt((double) value), MeasurementSystemToUnits(measurementSystem));
        return param * param;
    }

    // Convert from either metric (mm) or imperial (mils) units to internal coords
    public static long MeasurementSystemToInternal(decimal value, MeasurementSystem measurementSystem)
    {
        // Convert.ToInt64 rounds the decimal to the nearest whole number, with ties to even. For
        // example, 1 mm is 393700.787... internal units and becomes 393701.
        return Convert.ToInt64(UnitToInternal(value, MeasurementSystemToUnits(measurementSystem)));
    }

    // Convert from either metric (mm) or imperial (mils) units to internal coords
    public static long MeasurementSystemToSchInternal(decimal value, MeasurementSystem measurementSystem)
    {
        // Uses the board scale of UnitToInternal, not schDiv.
        return Convert.ToInt64(UnitToInternal(value, MeasurementSystemToUnits(measurementSystem)));
    }

    public static long SchDisplayToSchInternal(decimal value)
    {
        // The cast truncates toward zero, so fractions below 1/100000 of a display unit are lost.
        // Values outside the long range throw OverflowException.
        return (long)(value * schDiv);
    }

    public static decimal SchInternalToSchDisplay(decimal value)
    {
        // This is the inverse of SchDisplayToSchInternal, with no rounding; for example, 150000
        // gives 1.5.
        return value / schDiv;
    }

    /*
       Converts a values in the specified units to internal units
   */
    static decimal UnitToInternal(decimal value, TUnit unit)
    {
        // Multiplies by 10000 internal units per mil, and for metric first divides by 0.0254 mm
        // per mil. For example, 0.0254 mm gives 10000.
        switch (unit)
        {
            case TUnit.eMetric:
                return value * 10000 / 0.0254m;

            case TUnit.eImperial:
                return value * 10000;

            default:
                throw new Exception("Unknown unit value");
        }
    }

    public static long TimeToLengthInternal(decimal? argTime, decimal argPropagationDelay)
    {
        long retval = 0;
        if (argTime != null)
        {
            // A null time returns 0. Otherwise the time divided by the delay is scaled by 1e7 and
            // truncated; for example, time 100 and delay 10 give 100000000. A zero delay throws
            // DivideByZeroException.
            retval = (long)((argTime.Value / argPropagationDelay) * 10000000);
        }
        return retval;
    }

    public static string TimeToStr(decimal? argTime)
    {
        if (argTime != null)
        {
            // Appends the "ps" suffix, which StrToTime reads as picoseconds and leaves unscaled. A
            // null time maps to null.
            return argTime.ToString() + "ps";
        }
        return null;
    }

    public static decimal? StrToTime(string argStr)
    {
        // The first of these letters starts the suffix, and the text before it must parse as a
        // decimal in the current culture. The result is in picoseconds.
        int id = argStr.IndexOfAny(new char[] { 'a', 'f', 'p', 'n', 'u', 'm', 's' });
        if (id != -1)
        {
            string lfVal = argStr.Substring(0, id);
            string lfSymbol = argStr.Substring(id, argStr.Length - id);
            decimal lfValue = decimal.Parse(lfVal);
            // "ps" and any unlisted suffix fall through unscaled. For example, "2ns" gives 2000
            // and "500fs" gives 0.5.
            switch (lfSymbol)
            {
                case "as":
                    lfValue = lfValue / 1000000;
                    break;
                case "fs":
                    lfValue = lfValue / 1000;
                    break;
                case "ns":
                    lfValue = lfValue * 1000;
                    break;
                case "us":
                    lfValue = lfValue * 1000000;
                    break;
                case "ms":
                    lfValue = lfValue * 1000000000;
                    break;
                case "s":
                    lfValue = lfValue * 1000000000000;
                    break;
            }
            return lfValue;
        }
        // Input that contains none of the suffix letters throws.
        throw new Exception("Unable to convert string to time: " + argStr);
    }

    /// <summary>
    /// Converts a double value to a engineering format string
    /// </summary>
    /// <param name="argFloatValue"></param>
    /// <returns></returns>
    public static string FloatToEng(double argFloatValue)
    {
        // Each threshold sits 0.05% below its power of ten, so values just under it still take the
        // larger prefix. For example, 999.7 gives "0.9997k" and 1500 gives "1.5k". Negative values
        // fail every test and are printed without a suffix.
        if (argFloatValue >= 999.5e9) // more than 1T
        {
            return (argFloatValue / 1e12).ToString() + "t";
        }
        else if (argFloatValue >= 999.5e6) // more than 1G
        {
            return (argFloatValue / 1e9).ToString() + "g";
        }
        else if (argFloatValue >= 999.5e3) // more than 1MEG
        {
            return (argFloatValue / 1e6).ToString() + "M";
        }
        else if (argFloatValue >= 999.5) // more than 1k
        {
            return (argFloatValue / 1e3).ToString() + "k";
        }
        else if (argFloatValue >= 0.9995) // more than 1
        {
            return argFloatValue.ToString();
        }
        else if (argFloatValue >= 0.0009995) // more than 1m
        {
            return (argFloatValue / 1e-3).ToString() + "m";
        }
        else if (argFloatValue >= 9.995e-7) // more than 1u
        {
            return (argFloatValue / 1e-6).ToString() + "u";
        }
        else if (argFloatValue >= 9.995e-10) // more than 1n
        {
            return (argFloatValue / 1e-9).ToString() + "n";
        }
        else if (argFloatValue >= 9.995e-13) // more than 1p
        {
            return (argFloatValue / 1e-12).ToString() + "p";
        }
        else
        {
            // Values below about one pico, including zero, are printed without a suffix.
            return argFloatValue.ToString();
        }
    }

    /// <summary>
    ///  Converts a string to a double value
    /// </summary>
    /// <param name="argInValue">Value to convert</param>
    /// <param name="argOutValue">Converted value</param>
    /// <returns></returns>
    public static bool EngToFloat(string argInValue, out double argOutValue)
    {
        argOutValue = 0.0;
        // Null or empty input returns false, with argOutValue left at 0.
        if ((argInValue == null) || (argInValue == ""))
        {
            return false;
        }

        // The last character is always dropped first, so the number and optional suffix must be
        // followed by exactly one more character. A one-character input leaves an empty string,
        // and Last then throws InvalidOperationException.
        string lfValue = argInValue.Substring(0, argInValue.Length - 1);
        char lfChar = lfValue.Last();

        // For example, "100s" becomes "100" and parses as 100.
        if (char.IsDigit(lfChar)) // For strings without suffixes
        {
            argOutValue = double.Parse(lfValue, System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }

        // The suffix letter is removed and the rest is parsed with the invariant culture. For
        // example, "1.5Ks" gives 1.5 times 1e3, which is 1500.
        double lfVal = double.Parse(lfValue.Substring(0, lfValue.Length - 1), System.Globalization.CultureInfo.InvariantCulture);
        switch (lfChar)
        {
            case 'T':
                argOutValue = lfVal * 1e12;
                break;
            case 'G':
                argOutValue = lfVal * 1e9;
                break;
            case 'M':
                argOutValue = lfVal * 1e6;
                break;
            case 'K':
                argOutValue = lfVal * 1e3;
                break;
            case 'm':
                argOutValue = lfVal / 1e3;
                break;
            case 'u':
                argOutValue = lfVal / 1e6;
                break;
            case 'n':
                argOutValue = lfVal / 1e9;
                break;
            case 'p':
                argOutValue = lfVal / 1e12;
                break;
            case 'f':
                argOutValue = lfVal / 1e15;
                break;
            // Only the listed case-sensitive letters are accepted; any other letter returns false
            // with argOutValue still 0.
            default:
                return false;
        }

        return true;
    }

    static string GetMeasurementAreaUnitName(TUnit argUnit)
    {
        switch (argUnit)
        {
            case TUnit.eMetric:
                return "sq.mm";

            case TUnit.eImperial:
                // "sq.inch" matches the inch scale applied by the area conversions.
                return "sq.inch";

            default:
                throw new Exception("Unknown unit: " + argUnit.ToString());
        }
    }

    public static string GetMeasurementAreaUnitName(MeasurementSystem measurementSystem)
    {
        return GetMeasurementAreaUnitName(MeasurementSystemToUnits(measurementSystem));
    }

    static string GetMeasurementUnitName(TUnit argUnit)
    {
        switch (argUnit)
        {
            // These names match the mm and mil suffixes that ParseValueFromString accepts.
            case TUnit.eMetric:
                return "mm";
            case TUnit.eImperial:
                return "mil";
            default:
                throw new Exception("Unknown unit: " + argUnit.ToString());
        }
    }

    public static string GetMeasurementUnitName(MeasurementSystem measurementSystem)
    {
        return GetMeasurementUnitName(MeasurementSystemToUnits(measurementSystem));
    }

    /// <summary>
    /// This is the inverse of MeasurementSystemToUnits; any other board unit throws.
    /// </summary>
    public static MeasurementSystem BoardUnitsToMeasurementSystem(TUnit unit)
    {
        switch (unit)
        {
            case TUnit.eMetric: return MeasurementSystem.Metric;
            case TUnit.eImperial: return MeasurementSystem.Imperial;
        }

        throw new UnexpectedCaseException();
    }

    public static MeasurementSystem SchematicUnitsToMeasurementSystem(Rt_Schematic.TUnit unit)
    {
        // Every listed schematic unit, including the auto and DXP variants, maps to one of the two
        // systems; unlisted values throw.
        switch (unit)
        {
            case Rt_Schematic.TUnit.eMil:
            case Rt_Schematic.TUnit.eIN:
            case Rt_Schematic.TUnit.eAutoImperial:
            case Rt_Schematic.TUnit.eDXP:
                return MeasurementSystem.Imperial;

            case Rt_Schematic.TUnit.eMM:
            case Rt_Schematic.TUnit.eCM:
            case Rt_Schematic.TUnit.eM:
            case Rt_Schematic.TUnit.eAutoMetric:
                return MeasurementSystem.Metric;
        }

        throw new UnexpectedCaseException();
    }

    public static TUnit MeasurementSystemToUnits(MeasurementSystem measurementSystem)
    {
        // Every board conversion and unit-name method goes through this method; any value other
        // than Imperial or Metric throws.
        switch (measurementSystem)
        {
            case MeasurementSystem.Imperial: return TUnit.eImperial;
            case MeasurementSystem.Metric: return TUnit.eMetric;
        }

        throw new UnexpectedCaseException();
    }

    public static Rt_Schematic.TUnit MeasurementSystemToSchematicUnits(MeasurementSystem measurementSystem)
    {
        switch (measurementSystem)
        {
            // Imperial maps to mils and Metric to millimetres, not to the larger schematic units.
            case MeasurementSystem.Imperial: return Rt_Schematic.TUnit.eMil;
            case MeasurementSystem.Metric: return Rt_Schematic.TUnit.eMM;
        }

        throw new UnexpectedCaseException();
    }

    public static Rt_Schematic.TUnitSystem MeasurementToUnitSystem(MeasurementSystem measurementSystem) => measurementSystem switch
    {
        MeasurementSystem.Imperial => Rt_Schematic.TUnitSystem.eUnitSystem_Imperial,
        MeasurementSystem.Metric => Rt_Schematic.TUnitSystem.eUnitSystem_Metric,
        _ => throw new ArgumentOutOfRangeException(nameof(measurementSystem), measurementSystem, null)
    };
}
