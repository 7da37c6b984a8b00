/*
 * One editable parameter row holding a name and a value, both null until set and both raising
 * change notifications.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.ParameterEditor
{
    public class ParameterViewModel : NotifyPropertyChangedBase
    {
        private string name;
        private string val;

        public string Name
        {
            get { return name; }
            set { Set(ref name, value); }
        }

        public string Value
        {
            get { return val; }
            set { Set(ref val, value); }
        }
    }
}
