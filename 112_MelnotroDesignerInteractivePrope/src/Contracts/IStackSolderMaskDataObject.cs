using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IStackSolderMaskDataObject : IPrimitiveSolderMaskDataObject, IPcbPrimitiveDataObject, IMeasurementSystemProvider
{
    //We need this to be stored for a specific layer in the list
    int SolderMaskExpansionTop { get; set; }
    int SolderMaskExpansionBottom { get; set; }

    bool IsTentingTop { get; set; }
    bool IsTentingBottom { get; set; }

    bool UseSameExpansions { get; set; }

    bool SolderMaskExpansionFromHoleEdge { get; set; }
}
