/*
 * Shows a property value as label text; Reload converts it with Convert.ToString, which turns null
 * into an empty string, and nothing writes back.
 */
using System;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class LabelEditorBinder : BinderBase
    {
        private readonly Melnotro.Controls.Wpf.Label label;

        public LabelEditorBinder(Melnotro.Controls.Wpf.Label label)
        {
            this.label = label;
        }

        public override void Reload(object propertyValue)
        {
            label.Content = Convert.ToString(propertyValue);
        }
    }
}
