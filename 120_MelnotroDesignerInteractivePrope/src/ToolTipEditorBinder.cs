/*
 * Binds a ToolTipTextBox's Text to the property value. Reload first writes the value as text, with
 * null becoming an empty string, then lets the base refresh validation after a failed write.
 */
using Melnotro.Controls.Wpf;
using System;
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class ToolTipEditorBinder : EditorBinder
    {
        private readonly ToolTipTextBox toolTipBoxControl;

        public ToolTipEditorBinder(ToolTipTextBox toolTipBoxControl)
            : base(toolTipBoxControl)
        {
            this.toolTipBoxControl = toolTipBoxControl;
        }

        public override void Reload(object propertyValue)
        {
            toolTipBoxControl.Text = Convert.ToString(propertyValue);
            
            base.Reload(propertyValue);
        }

        protected override DependencyProperty GetPropertyForBinding()
        {
            return ToolTipTextBox.TextProperty;
        }
    }
}
