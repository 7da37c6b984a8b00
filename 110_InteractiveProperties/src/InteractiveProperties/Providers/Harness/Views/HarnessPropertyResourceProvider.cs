/*
 * Supplies the designer, through MEF, with a WPF resource dictionary loaded from this assembly's
 * Resources/Common.xaml. Both ExportResources and the static ResourceDictionary property return
 * one shared instance that is created on first use.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace InteractiveProperties.Providers.Harness.Views
{
    [Export(typeof(IPropertyResourceProvider))]
    [ProvideDocumentGroup(typeof(HarnessPropertyResourceProvider))]
    internal class HarnessPropertyResourceProvider : IPropertyResourceProvider
    {
        public ResourceDictionary ExportResources()
        {
            return resourceDictionary.Value;
        }

        internal static SharedResourceDictionary ResourceDictionary => resourceDictionary.Value;

        /// <summary>
        /// The default Lazy mode is thread-safe, so the dictionary is built once even if several
        /// threads ask for it at the same time.
        /// </summary>
        private static readonly Lazy<SharedResourceDictionary> resourceDictionary = new(GetResourceDictionary);
        private static SharedResourceDictionary GetResourceDictionary() => new SharedResourceDictionary
        {
            Source = new Uri($"pack://application:,,,/{typeof(HarnessPropertyResourceProvider).Assembly.GetName().Name};component/Resources/Common.xaml", UriKind.Absolute)
        };
    }
}
