using System;
using System.Windows;

using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common.Views
{
    /// <summary>
    /// Implementation of <c>IPropertyResourceProvider</c> for the common views.
    /// </summary>
    internal class InteractiveCommonPropertyResourceProvider : IPropertyResourceProvider
    {
        /// <summary>
        /// Returns a <c>ResourceDictionary</c> from this assembly.
        /// </summary>
        /// <remarks>
        /// The resource file must be located in the <c>Resources</c> folder of the assembly, and named <c>Common.xaml</c>.
        /// </remarks>
        public ResourceDictionary ExportResources() =>
            new ResourceDictionary()
            {
                Source = new Uri($"pack://application:,,,/{typeof(InteractiveCommonPropertyResourceProvider).Assembly.GetName().Name};component/Resources/Common.xaml", UriKind.Absolute)
            };
    }
}
