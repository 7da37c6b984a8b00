using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Contracts
{
    /// <summary>
    /// Payload for a RoutingNetInfoDataControl.
    /// </summary>
    public interface IRoutingNetInfoViewModel
    {
        /// <summary>
        /// Gets the net class name of current pcb primitive, or assigned by default if this view model is not spawned
        /// from an existing PCB primitive.
        /// </summary>
        string NetClassName { get; }

        /// <summary>
        /// Gets the diff-pair of current pcb primitive, or assigned by default if this view model is not spawned
        /// from an existing PCB primitive.
        /// </summary>
        string DiffPairName { get; }

        /// <summary>
        /// Gets the net name of current pcb primitive, or assigned by default if this view model is not spawned
        /// from an existing PCB primitive.
        /// </summary>
        string NetName { get; }

        /// <summary>
        /// Gets a value indicating whether the diff-pair name exists for this view model.
        /// </summary>
        bool IsDiffPairNameAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether the NetClass name exists for this view model.
        /// </summary>
        bool IsNetClassNameAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether the net name exists for this view model.
        /// </summary>
        bool IsNetNameAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether the base net Information (net, class, type) exists for this view model.
        /// </summary>
        bool IsBaseNetInfoAvailable { get; }
    }
}
