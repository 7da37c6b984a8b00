/*
 * Declares the paste mask settings a PCB primitive exposes: whether expansion is enabled, its mode
 * and its amount.
 */
using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public interface IPcbPrimitiveWithPasteMask
    {
        bool PasteMaskExpansionEnabled { get; set; }

        TMaskExpansionMode PasteMaskExpansionMode { get; set; }

        SmartNumericValue<int> PasteMaskExpansion { get; set; }
    }
}
