/*
 * Extends the stack contract with an int size that is read and written for each TV7_Layer.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IViaStackDataObject : IBaseStackDataObject
{
    int GetStackSizeOnLayer(TV7_Layer layer);

    void SetStackSizeOnLayer(TV7_Layer layer,int radius);
}
