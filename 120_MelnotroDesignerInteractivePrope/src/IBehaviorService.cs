using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Attaches the registered behaviours to the view models they are declared for.
    /// </summary>
    public interface IBehaviorService
    {
        void Initialize();

        void RegisterBehaviors(IEnumerable<IViewModel> viewModels);

        void AttachBehaviors(IViewModel viewModel);
    }
}
