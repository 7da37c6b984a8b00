// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Implementation.Extensions.EnumExtensions: enum display names.
using System;
using System.ComponentModel;
using System.Reflection;

namespace Melnotro.Designer.SystemDesign.Implementation.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>The value's [Description], else its name.</summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
