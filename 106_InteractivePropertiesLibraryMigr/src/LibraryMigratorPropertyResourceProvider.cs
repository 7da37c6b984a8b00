/*
 * Exports a resource dictionary whose only content is a merged Common.xaml taken from this
 * assembly's Resources folder.
 */
using System;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.View;

internal class LibraryMigratorPropertyResourceProvider : IPropertyResourceProvider
{
    public ResourceDictionary ExportResources()
    {
        return new ResourceDictionary
        {
            MergedDictionaries =
            {
                new ResourceDictionary
                {
                    // The pack URI uses the assembly name read at runtime, so it names whichever
                    // assembly holds this class.
                    Source = new Uri(
                        "pack://application:,,,/" + typeof(LibraryMigratorPropertyResourceProvider).Assembly.GetName().Name + ";component/Resources/Common.xaml",
                        UriKind.Absolute)
                }
            }
        };
    }
}
