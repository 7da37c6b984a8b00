/*
 * Looks up a primitive's parameter by name, and the result is typed as another IPCB_Primitive.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using PCBInterfaces;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbPrimitiveWithParameters : IPcbPrimitiveDataObject
{
    IPCB_Primitive GetParameterByName(string parameterName);
}
