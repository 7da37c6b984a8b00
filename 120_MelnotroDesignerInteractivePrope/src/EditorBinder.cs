/*
 * Base for binders that attach one dependency property of an editor control to ContentBinder.Value
 * through a WPF binding; subclasses name the property and may supply a converter. The binding's
 * mode is fixed when it is created: two-way for editable properties and one-way for read-only
 * ones. With the explicit trigger, the source is written only when UpdateSource is called on the
 * expression.
 */
using Melnotro.Controls.Wpf.Editors;
using System;
using System.Windows;
using System.Windows.Data;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public abstract class EditorBinder : BinderBase
    {
        private readonly IEditor editorControl;
        BindingExpressionBase valueBindingExpression;

        protected EditorBinder(IEditor editorControl)
        {
            this.editorControl = editorControl;
        }

        protected override void CreateBinding()
        {
            Binding valueBinding = new Binding()
            {
                Source = ContentBinder,
                Converter = GetValueConverter(),
                Path = new PropertyPath(nameof(ContentBinder.Value)),
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,

                Mode = ContentBinder.PropertyViewModel.ReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,

                ValidatesOnExceptions = true,
                ValidatesOnNotifyDataErrors = true
            };

            valueBindingExpression = BindingOperations.SetBinding(editorControl as DependencyObject,
                GetPropertyForBinding(), valueBinding);
        }

        protected abstract DependencyProperty GetPropertyForBinding();

        public override void Reload(object propertyValue)
        {
            // After a failed write to the source, this re-runs validation against the current
            // value without writing it, so the error state is refreshed on reload.
            if (valueBindingExpression != null && valueBindingExpression.Status == BindingStatus.UpdateSourceError)
            {
                valueBindingExpression.ValidateWithoutUpdate();
            }
        }

        protected virtual IValueConverter GetValueConverter()
        {
            return null;
        }
    }
}
