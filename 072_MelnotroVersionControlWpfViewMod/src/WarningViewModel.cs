using Melnotro.Controls.Wpf;

namespace Melnotro.VersionControl.Wpf.ViewModels
{
    /// <summary>
    /// A warning that the version-control dialogs show above their file list while it applies.
    /// </summary>
    public abstract class WarningViewModel : NotifyPropertyChangedBase
    {
        private bool isVisible;

        public bool IsVisible
        {
            get { return isVisible; }
            protected set { Set(ref isVisible, value, nameof(IsVisible)); }
        }
    }
}
