/*
 * Exposes a view model property to System.ComponentModel as a PropertyDescriptor. The component
 * argument is ignored, and every get or set goes by property name to the view model given at
 * construction.
 */
using System;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class ViewModelPropertyDescriptor : PropertyDescriptor
    {
        private readonly IViewModelProperty property;
        private readonly BaseViewModel viewModel;

        /// <summary>
        /// Passes no attributes to the base descriptor.
        /// </summary>
        public ViewModelPropertyDescriptor(IViewModelProperty property, BaseViewModel viewModel) : base(property.Name, null)
        {
            this.property = property;
            this.viewModel = viewModel;
        }

        public override bool CanResetValue(object component) => true;

        public override object GetValue(object component) => viewModel.GetPropertyValue(property.Name);

        /// <summary>
        /// Reset writes the type's default: a non-nullable value type gets a new instance (int
        /// gives 0), while nullable and reference types get null; reset and serialization are
        /// always allowed.
        /// </summary>
        public override void ResetValue(object component) => SetValue(component, GetDefaultValue(property.PropertyType));

        public override void SetValue(object component, object value) => viewModel.SetPropertyValue(property.Name, value);

        public override bool ShouldSerializeValue(object component) => true;

        public override Type ComponentType => property.PropertyType;

        public override bool IsReadOnly => property.ReadOnly;

        public override Type PropertyType => property.PropertyType;

        private static object GetDefaultValue(Type t)
        {
            if (t.IsValueType && Nullable.GetUnderlyingType(t) == null)
            {
                return Activator.CreateInstance(t);
            }

            return null;
        }
    }
}
