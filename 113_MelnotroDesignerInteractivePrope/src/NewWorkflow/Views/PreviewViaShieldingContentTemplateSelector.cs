/*
 * Picks a via shielding preview template from the view model's shielding mode, row count and
 * stagger flag, choosing among six templates that are assigned through properties. Items of any
 * other type, or with a mode other than Outer or Inner, get the base selector's result.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaFencingPreview;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public class PreviewViaShieldingContentTemplateSelector : DataTemplateSelector
{
    public DataTemplate OuterOneRow { get; set; }
    public DataTemplate OuterTwoRows { get; set; }
    public DataTemplate OuterTwoRowsStaggering { get; set; }
    public DataTemplate InnerOneRow { get; set; }
    public DataTemplate InnerTwoRows { get; set; }
    public DataTemplate InnerTwoRowsStaggering { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is ViaFencingShieldingPreviewViewModel viaShielding)
        {
            switch (viaShielding.ShieldingMode)
            {
                // Case order matters: the row check runs before the stagger check, so a single row
                // gets the one-row template even when Stagger is set, while any other row count,
                // such as 2 or 3, goes to a two-row template.
                case ViaFencingShieldingMode.Outer when (int)viaShielding.Rows == 1 :
                    return OuterOneRow;
                case ViaFencingShieldingMode.Outer when !viaShielding.Stagger:
                    return OuterTwoRows;
                case ViaFencingShieldingMode.Outer:
                    return OuterTwoRowsStaggering;
                case ViaFencingShieldingMode.Inner when (int)viaShielding.Rows == 1 :
                    return InnerOneRow;
                case ViaFencingShieldingMode.Inner when !viaShielding.Stagger:
                    return InnerTwoRows;
                case ViaFencingShieldingMode.Inner:
                    return InnerTwoRowsStaggering;
            }
        }
        // WPF's base DataTemplateSelector returns null, so no template is chosen in this case.
        return base.SelectTemplate(item, container);
    }
}
