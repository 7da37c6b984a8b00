namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The toolbar's filter of the selected objects the panel shows; "display all objects" turns
    /// the filter off.
    /// </summary>
    public class PostSelectionFilterViewModel
    {
        private ISelectionFilter selectionFilter;

        public bool IsInitialized { get; private set; }

        public void Initialize(ISelectionFilter selectionFilter, IEventAggregator eventAggregator)
        {
            this.selectionFilter = selectionFilter;
            IsInitialized = true;
        }

        public void DisplayAllObject()
        {
            if (selectionFilter != null)
            {
                selectionFilter.Enabled = false;
            }
        }
    }
}
