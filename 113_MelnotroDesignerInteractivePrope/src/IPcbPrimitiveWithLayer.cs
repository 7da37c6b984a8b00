using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    #region

    #endregion

    /// <summary>
    /// Provide Pcb Layer property for a view model.
    /// </summary>
    public interface IPcbPrimitiveWithLayer
    {
        /// <summary>
        /// Gets or sets the layer of the current view model.
        /// </summary>
        IBaseWrapper Layer { get; set; }
    }
}
