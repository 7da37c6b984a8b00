using System.ComponentModel;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace Melnotro.Designer.InteractiveProperties.Views.Implementation.ViewModels
{
    /// <summary>
    /// Extends <see cref="ViewModelProperty"/> with parameters describing ranges of values
    /// for the property. This is used to create a text box with validity check accepting only values
    /// in the allowed range.
    /// </summary>
    public class RangeViewModelProperty : ViewModelProperty
    {
        public RangeViewModelProperty(PropertyInfo propertyInfo)
        : base(propertyInfo)
        {
        }
        
        /// <summary>
        /// Both bounds stay null until assigned, and nothing here checks that MinValue is below
        /// MaxValue.
        /// </summary>
        public object MaxValue { get; set; }
        public object MinValue { get; set; }
    }
}
