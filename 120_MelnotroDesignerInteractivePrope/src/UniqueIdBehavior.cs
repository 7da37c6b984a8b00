namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// A unique id belongs to one object: it can be edited only while a single object is
    /// selected.
    /// </summary>
    public class UniqueIdBehavior : BaseBehavior
    {
        private const string UniqueIdPropertyName = "UniqueId";

        public UniqueIdBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            return base.GetPropertyEnabled(propertyName)
                   && (propertyName != UniqueIdPropertyName || !ViewModel.MultiSelectionMode);
        }
    }
}
