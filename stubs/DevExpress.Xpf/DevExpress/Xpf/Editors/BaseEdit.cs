// Stand-in for DevExpress.Xpf.Editors.BaseEdit: an editor with a value; a change is offered to EditValueChanging first.
using System;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class BaseEdit : Control
    {
        private object editValue;

        public event EventHandler<EditValueChangingEventArgs> EditValueChanging;

        public object EditValue
        {
            get => editValue;
            set
            {
                var args = new EditValueChangingEventArgs(editValue, value);
                EditValueChanging?.Invoke(this, args);
                if (!args.IsCancel)
                    editValue = value;
            }
        }
    }
}
