/*
 * Common base for menu entries: each starts visible, raises change notification when hidden or
 * shown, and subclasses state whether they are separators.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.Menu
{
    public abstract class MenuItemViewModelBase : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
    {
        private bool isVisible = true;
        public abstract bool IsSeparator { get; }
        public bool IsVisible
        {
            get => isVisible;
            set => Set(ref isVisible, value);
        }
    }
}
