/*
 * Supplies the panel with a new ResourceDictionary on each call, loaded from Resources/Common.xaml
 * in this assembly through a WPF pack URI built from the assembly's simple name.
 */
using System;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views
{
  internal class LsmPropertyResourceProvider : IPropertyResourceProvider
  {
    public ResourceDictionary ExportResources()
    {
      return new ResourceDictionary() {
        Source = new Uri(@"pack://application:,,,/" + typeof(LsmPropertyResourceProvider).Assembly.GetName().Name + ";component/Resources/Common.xaml", UriKind.Absolute)
      };
    }
  }
}
