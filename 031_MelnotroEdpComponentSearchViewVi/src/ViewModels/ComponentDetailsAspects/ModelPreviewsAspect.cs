using Melnotro.Controls.Wpf;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels.ComponentDetailsAspects
{
    /// <summary>
    /// The previews of a component's models in the details area.
    /// </summary>
    public class ModelPreviewsAspect : NotifyPropertyChangedBase
    {
        private bool isExpanded;

        public bool IsExpanded
        {
            get => isExpanded;
            set => Set(ref isExpanded, value);
        }
    }
}
