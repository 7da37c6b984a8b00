/*
 * Internal contract for controls that carry a caption object, an optional caption element, and
 * fill and padding flags.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    internal interface IUserControl
    {
        object Caption { get; set; }
        
        bool Fill { get; set; }
        
        bool ControlPadding { get; set; }
        
        bool DisplaysCaption();

        FrameworkElement CaptionUiElement { get; set; }
    }
}
