/*
 * Supplies a WPF resource dictionary holding this provider's property resources.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IPropertyResourceProvider
    {
        ResourceDictionary ExportResources();
    }
}
