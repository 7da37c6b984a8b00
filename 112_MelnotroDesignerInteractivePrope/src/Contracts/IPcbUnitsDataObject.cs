/*
 * Holds the units setting of a data object as a settable TUnit value.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbUnitsDataObject : IDataObject
{
    TUnit Units { get; set; }
}
