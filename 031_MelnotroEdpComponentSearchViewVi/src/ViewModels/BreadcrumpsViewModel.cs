using Melnotro.Controls.Wpf;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// The path above the grid; a similar search adds the component it started from.
    /// </summary>
    public class BreadcrumpsViewModel : NotifyPropertyChangedBase
    {
        private string similarSearchCrump;

        public string SimilarSearchCrump
        {
            get => similarSearchCrump;
            private set => Set(ref similarSearchCrump, value);
        }

        public void UpdateSimilarSearchCrump(ComponentViewModel origin) => SimilarSearchCrump = origin == null ? null : "Similar to " + origin.Name;
    }
}
