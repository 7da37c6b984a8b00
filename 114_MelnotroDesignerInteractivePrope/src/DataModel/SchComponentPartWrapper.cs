/*
 * Wraps a component part number as an int, optionally with a display string and a selectable flag.
 * The string-only constructor builds an empty-value entry, and only the display-value constructor
 * can set IsSelectable to false.
 */
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchComponentPartWrapper : BaseWrapper<int>
    {
        public bool IsSelectable { get; } = true;
        public SchComponentPartWrapper(int wrappedObject)
            : base(wrappedObject)
        {
        }


        public SchComponentPartWrapper(int wrappedObject, string displayValue, bool isSelectable = true)
            : base(wrappedObject, displayValue)
        {
            IsSelectable = isSelectable;
        }

        public SchComponentPartWrapper(string emptyValue)
            : base(emptyValue)
        {
        }
    }
}
