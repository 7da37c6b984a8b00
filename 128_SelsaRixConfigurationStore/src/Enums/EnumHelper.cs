using System;
using System.Reflection;

namespace SelsaRix.ConfigurationStore.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// The member's Display name, or the member name when it has none.
        /// </summary>
        public static string GetDisplayName(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var display = field?.GetCustomAttribute<DisplayAttribute>();
            return display?.DisplayName ?? value.ToString();
        }
    }

    public static class EnumHelper<T> where T : struct
    {
        public static bool TryGetByName(string name, out T value)
        {
            return Enum.TryParse(name, out value);
        }
    }
}
