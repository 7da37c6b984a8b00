/*
 * Strips every backspace character from string values that pass through this post-process
 * converter and returns any other value unchanged. A shared Default instance is exposed, along
 * with WithSpecialSymbolConverter, which wraps Default and SpecialSymbolConverter.Default in an
 * AggregateValueConverter. RemoveCharacter scans once for the first backspace and builds a new
 * string only if it finds one.
 */
using System;
using System.Text;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;

public class BackspaceRemovalValueConverter : IPostprocessValueConverter
{
    public static readonly BackspaceRemovalValueConverter Default = new BackspaceRemovalValueConverter();
    public static readonly IPostprocessValueConverter WithSpecialSymbolConverter = new AggregateValueConverter(Default, SpecialSymbolConverter.Default);

    public object Convert(object value, object parameter)
    {
        string strValue = value as string;
        if (strValue != null)
        {
            return RemoveCharacter(strValue, '\b');
        }

        return value;
    }

    private static string RemoveCharacter(string value, char characterToRemove)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // If there is no backspace, the original instance is returned and no new string is built.
        var index = value.IndexOf(characterToRemove);
        if (index < 0)
        {
            return value;
        }

        // Example: "a\bb\b" finds index 1 and copies "a". The loop then appends "b" and skips the
        // backspace at index 3, which gives "ab".
        var str = new StringBuilder();
        if (index > 0)
        {
            str.Append(value, 0, index);
        }

        for (int i = index + 1, len = value.Length; i < len; ++i)
        {
            var c = value[i];
            if (c == characterToRemove)
            {
                continue;
            }

            str.Append(c);
        }

        return str.ToString();
    }
}
