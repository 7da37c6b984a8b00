using System;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>Marks a view model property that has an editor of its own; the value tells which.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EditorAvailableAttribute : Attribute
    {
        public EditorAvailableAttribute(object attributeValue)
        {
            AttributeValue = attributeValue;
        }

        public object AttributeValue { get; }
    }
}
