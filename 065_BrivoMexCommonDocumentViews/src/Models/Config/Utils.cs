using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrivoMex.Common.DocumentViews.Models.Config
{
    /// <summary>
    /// The config text is a list of "Name=Value" entries separated by "|", as the host passes
    /// parameters. Names compare without regard to case; a value holds no "|".
    /// </summary>
    public static class Utils
    {
        private const char Separator = '|';

        private static List<KeyValuePair<string, string>> Parse(string config)
        {
            var result = new List<KeyValuePair<string, string>>();
            foreach (var entry in (config ?? string.Empty).Split(Separator))
            {
                var index = entry.IndexOf('=');
                if (index > 0)
                {
                    result.Add(new KeyValuePair<string, string>(entry.Substring(0, index).Trim(), entry.Substring(index + 1)));
                }
            }
            return result;
        }

        private static string Join(IEnumerable<KeyValuePair<string, string>> entries)
        {
            return string.Join(Separator.ToString(), entries.Select(x => x.Key + "=" + x.Value));
        }

        private static int IndexOf(List<KeyValuePair<string, string>> entries, string name)
        {
            return entries.FindIndex(x => string.Equals(x.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The value of the parameter; false when it is not in the config.
        /// </summary>
        public static bool GetParamValue(this string config, string name, out string value)
        {
            var entries = Parse(config);
            var index = IndexOf(entries, name);
            value = index < 0 ? string.Empty : entries[index].Value;
            return index >= 0;
        }

        /// <summary>
        /// Sets the parameter, adding it at the end when it is not there yet.
        /// </summary>
        public static void SetParamValue(ref string config, string name, string value)
        {
            var entries = Parse(config);
            var entry = new KeyValuePair<string, string>(name, (value ?? string.Empty).Replace(Separator.ToString(), string.Empty));
            var index = IndexOf(entries, name);
            if (index < 0)
            {
                entries.Add(entry);
            }
            else
            {
                entries[index] = entry;
            }
            config = Join(entries);
        }

        /// <summary>
        /// Removes the parameter; false when it was not there.
        /// </summary>
        public static bool RemoveParam(ref string config, string name)
        {
            var entries = Parse(config);
            var index = IndexOf(entries, name);
            if (index < 0)
            {
                return false;
            }
            entries.RemoveAt(index);
            config = Join(entries);
            return true;
        }

        public static bool ParamExists(string config, string name)
        {
            return GetParamValue(config, name, out _);
        }

        public static bool IsParamValueNotEmpty(string config, string name)
        {
            return GetParamValue(config, name, out var value) && !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// "True" and "1" are true, whatever the case; anything else is false.
        /// </summary>
        public static bool StringToBool(string value)
        {
            return string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase) || value == "1";
        }

        public static string BoolToString(bool value)
        {
            return value ? bool.TrueString : bool.FalseString;
        }

        /// <summary>
        /// Whether the analysis' flag is set to true in the config.
        /// </summary>
        public static bool AnalysisEnabled(this string config, string name)
        {
            return GetParamValue(config, name, out var value) && StringToBool(value);
        }

        /// <summary>
        /// The chart and result names of the analyses, in the order of SimulationResultType.
        /// </summary>
        private static readonly string[] ResultTypeNames = { string.Empty, "Operating Point", "DC Sweep", "Transient", "AC Sweep" };

        public static string GetResultTypeName(Results.SimulationResultType type)
        {
            return ResultTypeNames[(int)type];
        }

        /// <summary>
        /// The analysis whose name the chart name starts with, ignoring case; None otherwise.
        /// </summary>
        public static Results.SimulationResultType GetResultTypeByName(string name)
        {
            for (int i = ResultTypeNames.Length - 1; i > 0; i--)
            {
                if (!string.IsNullOrEmpty(name) && name.StartsWith(ResultTypeNames[i], StringComparison.OrdinalIgnoreCase))
                {
                    return (Results.SimulationResultType)i;
                }
            }
            return Results.SimulationResultType.None;
        }

        /// <summary>
        /// The enum value whose text is the given one, ignoring case; the default otherwise.
        /// </summary>
        public static T GetEnumValueFromString<T>(string text, T defaultValue, Func<T, string> toString) where T : struct
        {
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                if (string.Equals(toString(value), text, StringComparison.OrdinalIgnoreCase))
                {
                    return value;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// On save, writes the value; on load, hands the stored text to the setter when the config
        /// has it. The other overloads convert the value to and from this text.
        /// </summary>
        public static void GetOrSetParam(ref string config, string name, string value, Action<string> setter, ParamSaveLoadType saveLoadType)
        {
            if (saveLoadType == ParamSaveLoadType.Save)
            {
                SetParamValue(ref config, name, value);
            }
            else if (GetParamValue(config, name, out var stored))
            {
                setter(stored);
            }
        }

        public static void GetOrSetParam(ref string config, string name, bool value, Action<bool> setter, ParamSaveLoadType saveLoadType)
        {
            GetOrSetParam(ref config, name, value.ToString(), x => setter(StringToBool(x)), saveLoadType);
        }

        public static void GetOrSetParam(ref string config, string name, int value, Action<int> setter, ParamSaveLoadType saveLoadType)
        {
            GetOrSetParam(ref config, name, value.ToString(CultureInfo.InvariantCulture), x =>
            {
                if (int.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                {
                    setter(number);
                }
            }, saveLoadType);
        }

        public static void GetOrSetParam(ref string config, string name, uint value, Action<uint> setter, ParamSaveLoadType saveLoadType)
        {
            GetOrSetParam(ref config, name, value.ToString(CultureInfo.InvariantCulture), x =>
            {
                if (uint.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                {
                    setter(number);
                }
            }, saveLoadType);
        }

        public static void GetOrSetParam(ref string config, string name, double value, Action<double> setter, ParamSaveLoadType saveLoadType)
        {
            GetOrSetParam(ref config, name, value.ToString(CultureInfo.InvariantCulture), x =>
            {
                if (double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                {
                    setter(number);
                }
            }, saveLoadType);
        }

        /// <summary>
        /// A loaded text keeps the default of the value it replaces.
        /// </summary>
        public static void GetOrSetParam(ref string config, string name, DefValueString value, Action<DefValueString> setter, ParamSaveLoadType saveLoadType)
        {
            GetOrSetParam(ref config, name, value?.Value, x => setter(new DefValueString(x, value?.DefaultValue ?? string.Empty)), saveLoadType);
        }
    }
}
