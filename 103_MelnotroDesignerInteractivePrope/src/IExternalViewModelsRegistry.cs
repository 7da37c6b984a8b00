using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Takes view models that other plug-ins bring for their own data objects.
    /// </summary>
    public interface IExternalViewModelsRegistry
    {
        void RegisterExternalViewModels(IEnumerable<IViewModel> viewModels);
    }
}
