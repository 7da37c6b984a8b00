/*
 * Picks the data template for each physical model item by looking up one of three named resources
 * from the container's resources: one for associated-parts items with no model set, one for those
 * with a model, and a default for every other item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using InteractiveProperties.Providers.Harness.Views.ViewModels;

namespace InteractiveProperties.Providers.Harness.Views.TemplateSelectors;

public class SchPhysicalModelItemTemplateSelector : DataTemplateSelector
{
    #region Methods
    
    public override DataTemplate? SelectTemplate(Object? item, DependencyObject? container)
    {
        // Without a FrameworkElement there is no resource lookup to use, so no template is
        // returned.
        if (container is not FrameworkElement element)
        {
            return null;
        }
        
        if (item is SchHarnessPhysicalModelWithAssociatedPartsSourceViewModel)
        {
            if ((item as SchHarnessPhysicalModelWithAssociatedPartsSourceViewModel)!.PhysicalModel is null)
            {
                // FindResource throws when the key cannot be found; the as cast only turns a
                // resource of another type into null.
                return element.FindResource("SchPhysicalModelWithComponentSelectorNotSelectedModelItemTemplate") as DataTemplate;
            }
            
            return element.FindResource("SchPhysicalModelWithComponentSelectorItemTemplate") as DataTemplate;
        }
        
        return element.FindResource("SchPhysicalModelItemTemplate") as DataTemplate;
    }
    
    #endregion
}
