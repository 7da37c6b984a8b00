// Stand-in for the host's Melnotro.ConstraintsManager.Helpers.EnumHelper: display names of enum members.
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Melnotro.ConstraintsManager.Helpers
{
    public static class EnumHelper
    {
        /// <summary>The member's Display name, else its name.</summary>
        public static string GetDisplayValue(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DisplayAttribute>()?.Name ?? value.ToString();
        }
    }
}
