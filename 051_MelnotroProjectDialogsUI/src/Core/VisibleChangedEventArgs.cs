/*
 * Carries a visibility flag together with the size of the content.
 */
using System.Windows;

namespace Melnotro.ProjectDialogs.UI.Core
{
    internal class VisibleChangedEventArgs
    {
        public bool IsVisible { get; set; }
        public Size ContentSize { get; set; }
    }
}
