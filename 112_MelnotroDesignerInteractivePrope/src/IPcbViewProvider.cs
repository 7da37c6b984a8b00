/*
 * Extends the view provider with an Initialize call that receives the PCB property provider.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
public interface IPcbViewProvider : IViewProvider
{
    public void Initialize(IPcbPropertyProvider propertyProvider);
}
