/*
 * Gives property views one shared resource dictionary, loaded from Resources/Common.xaml inside
 * the assembly that holds this class. The Lazy field builds it on first access. Both the interface
 * method and the internal property then return that same instance.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System;
using System.Windows;

namespace InteractiveProperties.Providers.SCH.Views
{
    public class SchPropertyResourceProvider : IPropertyResourceProvider
    {
        private static readonly Lazy<SharedResourceDictionary> resourceDictionary = new Lazy<SharedResourceDictionary>(GetResourceDictionary);

        public ResourceDictionary ExportResources()
        {
            return resourceDictionary.Value;
        }

        internal static SharedResourceDictionary ResourceDictionary => resourceDictionary.Value;

        private static SharedResourceDictionary GetResourceDictionary()
        {
            return new SharedResourceDictionary
            {
                Source = new Uri("pack://application:,,,/" + typeof(SchPropertyResourceProvider).Assembly.GetName().Name + ";component/Resources/Common.xaml", UriKind.Absolute)
            };
        }
    }
}
