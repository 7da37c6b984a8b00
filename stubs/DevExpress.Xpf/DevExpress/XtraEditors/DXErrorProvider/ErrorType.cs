// Stand-in for DevExpress.XtraEditors.DXErrorProvider.ErrorType: the weight of a cell error.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        None,
        Critical,
        Default,
    }
}
