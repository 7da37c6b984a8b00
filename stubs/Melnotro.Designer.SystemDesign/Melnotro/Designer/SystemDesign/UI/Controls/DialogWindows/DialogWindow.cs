// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Controls.DialogWindows.DialogWindow: the editor's dialog window.
using System.Windows;

namespace Melnotro.Designer.SystemDesign.UI.Controls.DialogWindows
{
    public class DialogWindow : Window
    {
    }
}
