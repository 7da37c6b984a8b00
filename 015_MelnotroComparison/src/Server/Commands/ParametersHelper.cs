/*
 * Reads named values from a string of name=value pairs separated by '|', for example
 * "ProjectPath=C:\x.PrjPcb|ComparisonKind=Logical". String lookups go through
 * Utils.GetParamterValue, while enum lookups use the private splitter at the bottom of this class.
 */
using System;
using System.Linq;
using DXP;

namespace Melnotro.Comparison.Server.Commands
{
    internal class ParametersHelper
    {
        private readonly string arguments;

        public ParametersHelper(string arguments) {
            // %7C is the percent-encoding of '|', so encoded separators become real separators
            // before any lookup splits the string.
            this.arguments = arguments.Replace("%7C", "|");
        }

        public string GetOptionalStringParameter(string paramName, string defaultValue = "")
        {
            var value = string.Empty;
            if (Utils.GetParamterValue(arguments, paramName, ref value))
                return value;
            return defaultValue;
        }

        public string GetRequiredStringParameter(string paramName)
        {
            var value = string.Empty;
            if (!Utils.GetParamterValue(arguments, paramName, ref value))
                throw new ArgumentException($"Required parameter {paramName} not found");
            return value;
        }

        /// <summary>
        /// Non-flags enums are parsed as a single name, ignoring case, and fall back to the default
        /// when parsing fails.
        /// </summary>
        public T GetOptionalEnumParameter<T>(string paramName, T @default) where T : struct, IConvertible
        {
            var value = string.Empty;
            if (!GetParamterValue(arguments, paramName, ref value))
                return @default;
            var result = default(T);
            if (!typeof(T).GetCustomAttributes(typeof(FlagsAttribute), false).Any())
            {
                if (Enum.TryParse<T>(value, true, out result))
                    return result;
                return @default;
            }
            // Flag values are comma-separated and parsed case-insensitively; unknown names are
            // ignored, so "Sch,Foo" yields just Sch and all-unknown input yields the default.
            var values = value.Split(',');
            var parsed = false;
            foreach (var v in values)
            {
                T flagValue;
                if (Enum.TryParse<T>(v, true, out flagValue))
                {
                    // The flags are combined by boxing through int, which requires the enum's
                    // underlying type to be int; any other underlying type makes the cast throw.
                    result = (T)(object)((int)(object)result | (int)(object)flagValue);
                    parsed = true;
                }
            }
            return parsed ? result : @default;
        }

        /// <summary>
        /// Splitting on both '|' and '=' gives a flat array of names and values. For example,
        /// "A=1|B=2" becomes [A,1,B,2], so names sit at even indexes and each value follows its
        /// name. Names and values must therefore contain neither character.
        /// </summary>
        private bool GetParamterValue(string argParams, string argParamName, ref string argVal)
        {
            if (string.IsNullOrEmpty(argParams)) return false;
            char[] splitters = { '|', '=' };
            string[] strArray = argParams.Split(splitters);
            // Incrementing twice visits only the even indexes, where the names are.
            for (int i = 0; i < strArray.Length; i++, i++)
            {
                if (strArray[i].Equals(argParamName, StringComparison.OrdinalIgnoreCase))
                {
                    if (i < (strArray.Length - 1))
                    {
                        argVal = strArray[i + 1];
                        return true;
                    }
                    // A matching name at the very end, with no value after it, still counts as
                    // found, with an empty value.
                    argVal = string.Empty;
                    return true;
                }
            }
            return false;
        }
    }
}
