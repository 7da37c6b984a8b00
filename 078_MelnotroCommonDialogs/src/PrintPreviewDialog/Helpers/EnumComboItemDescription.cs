using System;
using System.Resources;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Helpers
{
    /// <summary>
    /// An enum value for a combo box, shown by the resource string named prefix plus value, or by
    /// the value's name where there is no such string.
    /// </summary>
    public class EnumComboItemDescription
    {
        public EnumComboItemDescription(Enum value, string resourcePrefix, ResourceManager resourceManager)
        {
            Value = value;
            Description = resourceManager?.GetString(resourcePrefix + value) ?? value.ToString();
        }

        public Enum Value { get; }

        public string Description { get; }

        public override string ToString()
        {
            return Description;
        }
    }
}
