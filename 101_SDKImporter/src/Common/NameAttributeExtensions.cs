using System;
using System.Reflection;

namespace SDKImporter.Common
{
    internal static class NameAttributeExtensions
    {
        /// <summary>
        /// The member's Name attribute, or its identifier when it has none.
        /// </summary>
        public static string Name(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<NameAttribute>()?.Name ?? value.ToString();
        }
    }
}
