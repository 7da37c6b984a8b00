using System;

namespace SelsaRix.ConfigurationStore
{
    /// <summary>
    /// An older element name that ConfigurationStore also loads into this property, when the file
    /// holds no element under the property's own name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class XmlAlternativeNameAttribute : Attribute
    {
        public XmlAlternativeNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
