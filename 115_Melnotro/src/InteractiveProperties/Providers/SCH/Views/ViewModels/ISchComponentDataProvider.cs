using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    /// <summary>
    /// Represents a data provider for Schematic <see cref="SchComponentWrapper"/> objects.
    /// </summary>
    public interface ISchComponentDataProvider
    {
        /// <summary>
        /// Gets the parameters of this Schematic <see cref="SchComponentWrapper"/>.
        /// </summary>
        SchParameterWrapperCollection Parameters { get; }

        /// <summary>
        /// Gets the number of data objects.
        /// </summary>
        int GetDataObjectsCount();

        /// <summary>
        /// Gets Vault Guid.
        /// </summary>
        string GetFirstComponentVaultGuid();

        /// <summary>
        /// Gets ItemGuid.
        /// </summary>
        string GetFirstComponentItemGuid();

        /// <summary>
        /// Gets component source
        /// </summary>
        ComponentSource GetFirstComponentSource();
    }
}
