/*
 * Property view model contract for switching between metric and imperial units, with a readable
 * and writable unit selection plus read-only hot key text and a flag for showing it.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;

public interface IDocumentUnitsViewModel : IPropertyViewModelBase
{
    bool ShowHotKey { get; }

    string HotKey { get; }
    
    UnitsType SelectedUnitsType { get; set; }

}

public enum UnitsType
{
    Metric,
    
    Imperial
}
