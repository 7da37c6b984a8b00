/*
 * Supplies the panel with this assembly's Common.xaml resources through a pack URI built from the
 * assembly's own short name, so the path follows whichever assembly holds the class.
 */
using System;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.CM.Views
{
    internal class CmPropertyResourceProvider : IPropertyResourceProvider
    {
        public ResourceDictionary ExportResources()
        {
            return new ResourceDictionary
            {
                Source = new Uri($"pack://application:,,,/{typeof(CmPropertyResourceProvider).Assembly.GetName().Name};component/Resources/Common.xaml", UriKind.Absolute),
            };
        }
    }
}
