// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ColumnDisplayViewModel: a column's shown name and visibility.
namespace Melnotro.Controls.Wpf
{
    public class ColumnDisplayViewModel : NotifyPropertyChangedBase
    {
        private string displayName;
        private bool isVisible;

        public string DisplayName
        {
            get => displayName;
            set => Set(ref displayName, value);
        }

        public bool IsVisible
        {
            get => isVisible;
            set => SetVisible(value);
        }

        /// <summary>Shows or hides the column; a band passes the change on to its children.</summary>
        protected virtual void SetVisible(bool value) => Set(ref isVisible, value, nameof(IsVisible));

        public object Origin { get; set; }
    }
}
