// Stand-in for DevExpress.XtraEditors.DXErrorProvider.ErrorInfo: the error text and weight a row reports for a cell.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public class ErrorInfo
    {
        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }
    }
}
