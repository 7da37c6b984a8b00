/*
 * Holds a settable double rotation on a data object, and declares no other member.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using PCBInterfaces;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbPrimitiveWithRotation : IDataObject
{
    double Rotation { get; set; } // in degrees
}
