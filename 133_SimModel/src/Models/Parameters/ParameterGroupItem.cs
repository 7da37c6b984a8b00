using Melnotro.Controls.Wpf;

namespace SimModel.Models.Parameters
{
    /// <summary>
    /// A filter entry of the parameter list: a group that can be shown or hidden.
    /// </summary>
    public class ParameterGroupItem : NotifyPropertyChangedBase
    {
        private bool isChecked;

        public ParameterGroupItem(string name, bool isChecked)
        {
            Name = name;
            this.isChecked = isChecked;
        }

        public string Name { get; }

        public bool IsChecked
        {
            get { return isChecked; }
            set { Set(ref isChecked, value); }
        }
    }
}
