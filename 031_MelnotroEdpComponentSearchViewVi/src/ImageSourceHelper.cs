/*
 * Supplies component images: one looked up in a packed resource dictionary and cached in a static
 * field, the other read from a shared external resource.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Melnotro.Controls.Wpf.Resources;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    public class ImageSourceHelper
    {
        private const char KeysSeparator = '-';
        private static ImageSource localSimComponentImage;

        public static ImageSource GetLocalSimComponentImage()
        {
            // Loading and scanning happen only while nothing is cached; if no entry matches, the
            // field stays null, so each later call scans again and returns null.
            if (localSimComponentImage == null)
            {
                string dictionaryPath = $"pack://application:,,,/Melnotro.Edp.ComponentSearch.View;component/Views/Resources.xaml";
                ResourceDictionary containingDictionary = new ResourceDictionary { Source = new Uri(dictionaryPath, UriKind.RelativeOrAbsolute) };
                foreach (object key in containingDictionary.Keys)
                {
                    // Keys match by substring, so the first key in enumeration order containing
                    // "SimulationModel" whose value is an ImageSource is kept; values of other
                    // types are skipped.
                    if (key.ToString().Contains("SimulationModel"))
                    {
                        var imageSource = containingDictionary[key] as ImageSource;
                        if (imageSource != null)
                        {
                            localSimComponentImage = imageSource;
                            break;
                        }
                    }
                }
            }
            return localSimComponentImage;
        }

        public static ImageSource GetComponentImageSource()
        {
            return DynamicExternalResources.ServerComponentImage;
        }
    }
}
