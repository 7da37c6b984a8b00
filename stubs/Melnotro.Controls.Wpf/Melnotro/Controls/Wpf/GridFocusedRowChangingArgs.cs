// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.GridFocusedRowChangingArgs: a focused-row change a handler may cancel.
namespace Melnotro.Controls.Wpf
{
    public class GridFocusedRowChangingArgs : System.EventArgs
    {
        public int NewRowHandle { get; set; }

        public object NewRowData { get; set; }

        public bool Cancel { get; set; }
    }
}
