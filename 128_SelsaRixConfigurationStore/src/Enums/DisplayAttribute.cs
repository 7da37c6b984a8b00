using System;

namespace SelsaRix.ConfigurationStore.Enums
{
    /// <summary>
    /// The name an enum member shows in the settings lists; members with Visibility = false are
    /// kept out of those lists but still load from XML.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayAttribute : Attribute
    {
        public string DisplayName { get; set; }

        public bool Visibility { get; set; } = true;
    }
}
