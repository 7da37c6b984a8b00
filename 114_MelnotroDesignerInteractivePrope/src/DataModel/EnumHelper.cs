/*
 * Turns an enum value into display text. A defined value is looked up first in a caller-supplied
 * dictionary, then in its DescriptionAttribute, and otherwise its identifier is split into words.
 * The private transformer strips listed prefixes and inserts spaces at case and letter-to-digit
 * boundaries in one pass over a StringBuilder, then rewrites a few spelled-out symbols and
 * underscores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public static class EnumHelper
    {
        public static string GetDescription(this Enum value, Dictionary<Enum, string> customNames, string[] exceptPrefixes = null)
        {
            // Undefined values, such as a cast integer with no named member, return an empty
            // string before any lookup.
            if (!Enum.IsDefined(value.GetType(), value))
            {
                return string.Empty;
            }

            if (customNames != null && customNames.TryGetValue(value, out var customName))
            {
                return customName;
            }

            var attribute = value.GetType()
                           .GetField(value.ToString())
                           .GetCustomAttribute<DescriptionAttribute>();

            if (attribute != null)
            {
                return attribute.Description;
            }

            return TransformEnumStringToDescription(value.ToString(), exceptPrefixes);
        }

        private static string TransformEnumStringToDescription(string name, string[] exceptPrefixes)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            if (exceptPrefixes != null)
            {
                // Prefixes are stripped in array order, and each check runs on the already
                // shortened name.
                foreach (var exceptPrefix in exceptPrefixes)
                {
                    if ((name != null) && name.StartsWith(exceptPrefix))
                    {
                        name = name.Remove(0, exceptPrefix.Length);
                    }
                }
            }

            //s.Length - 1 有些情况是GUID类型的字符串，最后一位有可能是字母的数字， AssertPreference，6A0171ff
            //不用 Text.RegularExpressions 主要考虑到效率
            var sb = new StringBuilder(name);
            // Length is re-read on each pass because inserts grow the builder; the loop starts at
            // index 1, so no space is ever put before the first character.
            for (int i = 1; i < sb.Length - 1; i++)
            {
                char current = sb[i];
                char next = sb[i + 1];

                // 处理 AaBb → Aa Bb
                if (char.IsUpper(current) && char.IsLower(next))
                {
                    // The space goes before the capital: in "XMLFile", at i=3 ('F' then 'i') the
                    // result becomes "XML File", and i++ moves back onto 'F'.
                    sb.Insert(i, " ");
                    i++;
                }
                // 处理 aaBB → aa BB
                else if (char.IsLower(current) && char.IsUpper(next))
                {
                    sb.Insert(i + 1, " ");
                    i += 2;
                }
                // 处理 TemplateRevision1 → Template Revision 1
                else if (char.IsLetter(current) && char.IsDigit(next))
                {
                    sb.Insert(i + 1, " ");
                    i += 2;
                }
            }

            // These run after splitting, so "InputSlashOutput" first becomes "Input Slash Output"
            // and then "Input/Output".
            sb.Replace(" Slash ", "/");
            sb.Replace(" With Less Than ", " < ");
            sb.Replace(" With Greater Than ", " > ");
            sb.Replace(" Percent ", "% ");

            sb.Replace("_", " ");

            return sb.ToString();
        }
    }
}
