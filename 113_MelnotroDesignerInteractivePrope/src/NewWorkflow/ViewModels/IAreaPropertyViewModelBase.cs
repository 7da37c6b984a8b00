namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using System.ComponentModel;

    using Melnotro.Designer.InteractiveProperties.Contracts.Common;
    using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

    /// <summary>
    /// Used for classes provide area property information.
    /// </summary>
    public interface IAreaPropertyViewModelBase : IPropertyViewModelBase
    {
        /// <summary>
        /// Gets area property value.
        /// </summary>
        [ProxyProperty("IsAreaDefined,UpdateAreaValue,UnderlyingAreaValue")]
        string Area { get; }

        /// <summary>
        /// Gets name property value.
        /// </summary>
        [ProxyProperty("IsNameDefined,UpdateNameValue,UnderlyingNameValue")]
        string Name { get; }
    }
}
