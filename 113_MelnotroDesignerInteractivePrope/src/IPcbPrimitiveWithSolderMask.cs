using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    #region

    #endregion

    /// <summary>
    /// Provide Pcb solder mask properties for a view model.
    /// </summary>
    public interface IPcbPrimitiveWithSolderMask
    {
        /// <summary>
        /// Gets or sets a value indicating whether the solder mask expansion is enabled.
        /// </summary>
        bool SolderMaskExpansionEnabled { get; set; }

        /// <summary>
        /// Gets or sets the mode of the solder mask expansion
        /// Rule, Manual or ExpansionFILE.
        /// </summary>
        TMaskExpansionMode SolderMaskExpansionMode { get; set; }

        /// <summary>
        /// Gets or sets the solder mask expansion.
        /// </summary>
        SmartNumericValue<int> SolderMaskExpansion { get; set; }
    }
}
