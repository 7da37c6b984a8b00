// Stand-in for DevExpress.Xpf.Editors.ValidationEventArgs: an editor's value being validated.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class ValidationEventArgs : RoutedEventArgs
    {
    }
}
