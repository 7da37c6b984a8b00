using Melnotro.Controls.Wpf;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// The offer to move unmanaged libraries to a workspace, shown for unmanaged contexts.
    /// </summary>
    public class ComponentSearchPromotionViewModel : NotifyPropertyChangedBase
    {
        private readonly ComponentSearchViewModel owner;
        private bool isPromotionVisible;

        public ComponentSearchPromotionViewModel(ComponentSearchViewModel owner)
        {
            this.owner = owner;
        }

        public bool IsPromotionVisible
        {
            get => isPromotionVisible;
            private set => Set(ref isPromotionVisible, value);
        }

        public void UpdatePromotionInfo() => IsPromotionVisible = owner.ShowUnmanagedFiltersPromotion;
    }
}
