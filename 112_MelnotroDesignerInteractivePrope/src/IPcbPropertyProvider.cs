/*
 * Extends the property provider with a lookup of the inspector selection filter for a document
 * kind string.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public interface IPcbPropertyProvider : IPropertyProviderEx
{
    IPCB_SelectionFilter GetInspectorSelectionFilter(string documentKind);
}
