/*
 * Supplies the shared resource dictionary: a pack URI points to Resources/Common.xaml in this
 * class's assembly, with the assembly name read at run time.
 */
using System;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.SD.Views;

internal class SdPropertyResourceProvider : IPropertyResourceProvider
{
  public ResourceDictionary ExportResources()
  {
    return new ResourceDictionary
           {
             Source = new Uri("pack://application:,,,/" + typeof(SdPropertyResourceProvider).Assembly.GetName().Name + ";component/Resources/Common.xaml", UriKind.Absolute)
           };
  }
}
