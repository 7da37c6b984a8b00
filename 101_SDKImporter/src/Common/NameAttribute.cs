using System;
using System.Diagnostics;
using System.Reflection;

namespace SDKImporter.Common
{
    /// <summary>
    /// The name an enum member goes by, such as the name of a wizard step.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class NameAttribute : Attribute
    {
        public NameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The member whose Name attribute is the given name; else the default, with the message traced.
        /// </summary>
        public static T EnumValueByName<T>(string name, T defaultValue, string message) where T : struct
        {
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.GetCustomAttribute<NameAttribute>()?.Name == name)
                {
                    return (T)field.GetValue(null);
                }
            }
            Trace.TraceWarning(message);
            return defaultValue;
        }
    }
}
