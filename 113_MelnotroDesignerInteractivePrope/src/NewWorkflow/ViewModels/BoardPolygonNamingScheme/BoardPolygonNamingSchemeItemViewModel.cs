/*
 * Pairs a polygon name template value with its display text, forming an immutable item for a
 * simple combo box list.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardPolygonNamingScheme;

internal class BoardPolygonNamingSchemeItemViewModel : NotifyPropertyChangedBase,
    ISimpleComboBoxItemPropertyViewModel
{
    public BoardPolygonNamingSchemeItemViewModel(TPolygonNameTemplates polygonName, string name)
    {
        PolygonName = polygonName;
        Name = name;
    }

    /// <summary>
    /// Fixed at construction, so an item always stands for the same template.
    /// </summary>
    public TPolygonNameTemplates PolygonName { get; }

    public string Name { get; }
}
