/*
 * Shared helpers for both exporters. They map BOM parameter names to column display names and back
 * through the column aliases option, add an apostrophe prefix to string values, and convert
 * lengths between mils, inches and points.
 */
using Melnotro.ActiveBOM;
using Melnotro.ActiveBOM.Options;
using Melnotro.BOM;
using System;
using System.Linq;

namespace Melnotro.BOM.Export.Excel
{
    public static class Constants
    {
        public const double PageMarginsInches = 0.3;
    }

    public static class ExportHelper
    {
        public static string GetColumnDisplayName(IBomManager manager, string parameter)
        {
            // Aliases exist only when the manager is an IActiveBomManager. Otherwise, or when no
            // alias has exactly this parameter name (case-sensitive), the parameter name itself is
            // returned.
            IColumnsAliasesOption columnsAliases = (manager as IActiveBomManager)?.Options.ColumnsAliases;
            return columnsAliases?.FirstOrDefault(entry => entry.Item1 == parameter)?.Item2 ?? parameter;
        }

        public static bool TryGetParamNameByColumnDisplayName(IBomManager manager, string displayName, out string paramName)
        {
            IColumnsAliasesOption columnsAliases = (manager as IActiveBomManager)?.Options.ColumnsAliases;
            // The reverse lookup ignores case and takes the first matching alias; it returns false
            // when no aliases are available.
            paramName = columnsAliases?
                .FirstOrDefault(x => x.Item2?.Equals(displayName, StringComparison.OrdinalIgnoreCase) ?? false)?.
                Item1;

            return paramName != null;
        }

        public static object GetEscapedExcelFormula(object value)
        {
            // Only strings starting with "=" get the prefix, so "=SUM(A1)" becomes "'=SUM(A1)".
            // GetEscapedValue prefixes every string.
            if (value is string stringValue && stringValue.StartsWith("="))
            {
                return "'" + stringValue;
            }
            return value;
        }

        public static object GetEscapedValue(object value)
        {
            if (value is string stringValue)
            {
                return "'" + stringValue;
            }
            return value;
        }

        public static int InchesToPoints(double inches)
        {
            // Uses 72 points per inch and rounds, so 0.3 inches gives 21.6, which becomes 22.
            // Likewise 1000 mils is 1 inch, or 72 points.
            return (int)Math.Round(inches * 72);
        }

        public static double MilsToInches(int mils)
        {
            return mils / 1000.0;
        }

        public static int MilsToPoints(int mils)
        {
            return InchesToPoints(MilsToInches(mils));
        }
    }
}
