/*
 * Adds a settable description string to a data object, and declares nothing else.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using PCBInterfaces;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbPrimitiveWithDescription : IDataObject
{
    string Description { get; set; }
}
