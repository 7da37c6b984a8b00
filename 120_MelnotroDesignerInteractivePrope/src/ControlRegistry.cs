/*
 * Makes the editor for a property and the binder that feeds it. GetControl chooses both from the
 * property's ContentType and initialises the control from the settings. It then binds the binder
 * to the content binder and the decorations, and returns the control along with the binder.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Button = System.Windows.Controls.Button;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Picks the editor control of a property by its content type, together with the binder that
    /// moves the value into it.
    /// </summary>
    public static class ControlRegistry
    {
        public static FrameworkElement GetControl(ContentBinder binder, ControlSettings settings,
            ObservableCollection<DecorationData> decorations, out IControlBinder controlBinder)
        {
            FrameworkElement control;
            BinderBase binderBase;

            // binder.PropertyViewModel must be set; ContentBinder allows null, but reading
            // ContentType here would then throw.
            switch (binder.PropertyViewModel.ContentType)
            {
                case ContentType.Bool:
                    var checkBox = new Melnotro.Controls.Wpf.CheckBox();
                    control = checkBox;
                    binderBase = new CheckBoxEditorBinder(checkBox);
                    break;
                case ContentType.Enum:
                    var comboBox = new Melnotro.Controls.Wpf.ComboBox();
                    control = comboBox;
                    binderBase = new ComboBoxBinder(comboBox);
                    break;
                case ContentType.Integer:
                    var numericUpDown = new NumericUpDown();
                    control = numericUpDown;
                    binderBase = new NumericUpDownBinder(numericUpDown);
                    break;
                case ContentType.Button:
                // Button and Command share one editor: a plain button.
                case ContentType.Command:
                    var button = new Button();
                    control = button;
                    binderBase = new ButtonBinder(button);
                    break;
                case ContentType.External:
                    var label = new Melnotro.Controls.Wpf.Label();
                    control = label;
                    binderBase = new LabelEditorBinder(label);
                    break;
                // Every content type without its own case lands here, for example the Float and
                // String types that FactoryPropertyViewModel assigns.
                default:
                    var textBox = new ToolTipTextBox();
                    control = textBox;
                    binderBase = new ToolTipEditorBinder(textBox);
                    break;
            }

            // Runs before Bind, so the binder's CreateBinding sees a control that is already
            // configured. The settings may be null.
            ControlInitializer.Initialize(control, settings?.Properties);
            // Bind stores the binder and decorations, then runs the binder's CreateBinding.
            binderBase.Bind(binder, decorations);
            controlBinder = binderBase;
            return control;
        }

        /// <summary>
        /// A button shows the caption; its command is bound by the Presenter.
        /// </summary>
        private class ButtonBinder : BinderBase
        {
            private readonly Button button;

            public ButtonBinder(Button button)
            {
                this.button = button;
            }

            /// <summary>
            /// A button shows no value, so there is nothing to reload.
            /// </summary>
            public override void Reload(object propertyValue)
            {
            }

            public override void SetCaption(object value)
            {
                button.Content = value;
            }

            /// <summary>
            /// Reports that this editor shows the caption itself, through SetCaption.
            /// </summary>
            public override bool DisplaysCaption()
            {
                return true;
            }
        }
    }
}
