/*
 * Holds a primitive's solder mask expansion as an enabled flag, an int amount and a
 * TMaskExpansionMode, together with a measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPrimitiveSolderMaskDataObject : IDataObject, IPcbPrimitiveDataObject, IMeasurementSystemProvider
{
    bool SolderMaskExpansionEnabled { get; set; }

    int SolderMaskExpansion { get; set; }

    TMaskExpansionMode SolderMaskExpansionMode { get; set; }
}
