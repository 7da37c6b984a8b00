using Basic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
    /// <summary>
    /// Describes pad <see cref="TV7_Layer"/> to <see cref="LayerWrapper"/> matcher.
    /// </summary>
    internal interface ILayerMatcher
    {
        /// <summary>
        /// Get corresponding <see cref="TV7_Layer"/> for the particular pad.
        /// </summary>
        /// <param name="pad"><see cref="PcbPadDataObject"/> object.</param>
        /// <returns><see cref="TV7_Layer"/> object.</returns>
        TV7_Layer GetLayerForPad(PcbPadDataObject pad);

        /// <summary>
        /// Gets default layer for the particular pad.
        /// </summary>
        /// <returns><see cref="TV7_Layer"/> object.</returns>
        TV7_Layer GetDefaultLayer();
    }
}
