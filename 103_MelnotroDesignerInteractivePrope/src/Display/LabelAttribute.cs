using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Display
{
    /// <summary>
    /// Names the column a wrapper's property fills in a grid editor; the columns run by Order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class LabelAttribute : Attribute
    {
        public LabelAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; }

        public int Order { get; set; }
    }
}
