/*
 * Chooses a via stitching preview template: a stitching view model gets StitchingStaggered when
 * Stagger is set and Stitching otherwise, and any other item falls through to the base selector,
 * which returns null.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaFencingPreview;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public class PreviewViaStitchingContentTemplateSelector : DataTemplateSelector
{
    public DataTemplate Stitching { get; set; }
    public DataTemplate StitchingStaggered { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is ViaFencingStitchingPreviewViewModel viaStitching)
        {
            return viaStitching.Stagger ? StitchingStaggered : Stitching;
        }
        return base.SelectTemplate(item, container);
    }
}
