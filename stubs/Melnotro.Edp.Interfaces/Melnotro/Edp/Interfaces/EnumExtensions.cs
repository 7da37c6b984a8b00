// Stand-in for the host's Melnotro.Edp.Interfaces enum helper: the text an enum value is shown by.
using System;
using System.ComponentModel;
using RT_Workspace;

namespace Melnotro.Edp.Interfaces
{
    public static class EnumExtensions
    {
        /// <summary>A system parameter kind's parameter name; else the value's description, or its name.</summary>
        public static string DisplayValue(this Enum value)
        {
            if (value is TSystemParameterKind kind)
            {
                return Consts.cSystemParameterNames[kind];
            }

            var field = value.GetType().GetField(value.ToString());
            var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description?.Description ?? value.ToString();
        }

        /// <summary>The name of the icon an object kind is shown with: here the value's name.</summary>
        public static string IconName(this Enum value) => value.ToString();
    }
}
