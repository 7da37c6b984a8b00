/*
 * Supplies the plugin's shared WPF ResourceDictionary, loaded from Resources/Common.xaml in this
 * assembly through a pack URI built from the assembly's short name.
 */
using System;
using System.Reflection;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    internal class PcbPropertyResourceProvider : IPropertyResourceProvider
    {
        public ResourceDictionary ExportResources()
        {
            return resourceDictionary.Value;
        }

        internal static ResourceDictionary ResourceDictionary => resourceDictionary.Value;

        /// <summary>
        /// Lazy builds the dictionary on first use. After that, ExportResources and the static
        /// ResourceDictionary property return that same instance.
        /// </summary>
        private static readonly Lazy<ResourceDictionary> resourceDictionary = new Lazy<ResourceDictionary>(GetResourceDictionary);

        private static ResourceDictionary GetResourceDictionary()
        {
            return new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/" + typeof(PcbPropertyResourceProvider).Assembly.GetName().Name + ";component/Resources/Common.xaml", UriKind.Absolute)
            };
        }
    }
}
