// Stand-in for DevExpress.Xpf.Editors.EditValueChangingEventArgs: an editor's value is about to change; IsCancel keeps the old one.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangingEventArgs : RoutedEventArgs
    {
        public EditValueChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }

        public bool IsCancel { get; set; }
    }
}
