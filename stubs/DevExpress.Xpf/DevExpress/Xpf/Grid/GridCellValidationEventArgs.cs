// Stand-in for DevExpress.Xpf.Grid.GridCellValidationEventArgs: the edited cell's old and new value and its error.
using System.Windows;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Grid
{
    public class GridCellValidationEventArgs : DevExpress.Xpf.Editors.ValidationEventArgs
    {
        public object CellValue { get; set; }

        public object Value { get; set; }

        public object Row { get; set; }

        public ColumnBase Column { get; set; }

        public bool IsValid { get; set; } = true;

        public object ErrorContent { get; set; }

        public ErrorType ErrorType { get; private set; }

        public void SetError(object errorContent, ErrorType errorType)
        {
            ErrorContent = errorContent;
            ErrorType = errorType;
        }
    }
}
