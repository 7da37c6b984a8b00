// Stand-in for DevExpress.Xpf.Editors.OpenPopupEventArgs: an editor's popup is about to open; Cancel keeps it shut.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class OpenPopupEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}
