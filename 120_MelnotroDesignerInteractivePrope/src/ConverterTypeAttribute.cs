using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>Names the registered value converter that shows and parses a view model property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConverterTypeAttribute : Attribute
    {
        public ConverterTypeAttribute(string converterName)
        {
            ConverterName = converterName;
        }

        public string ConverterName { get; }
    }
}
