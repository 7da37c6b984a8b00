using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Attributes
{
    /// <summary>
    /// Names the editor that the host's panels show for a data object's property: its caption,
    /// the data object's member that names the editor template, its order and the kind of value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PropertyEditorAttribute : Attribute
    {
        public PropertyEditorAttribute(string caption, string templateName, int order, ePropertyValueKind valueKind)
        {
            Caption = caption;
            TemplateName = templateName;
            Order = order;
            ValueKind = valueKind;
        }

        public string Caption { get; }

        public string TemplateName { get; }

        public int Order { get; }

        public ePropertyValueKind ValueKind { get; }
    }
}
