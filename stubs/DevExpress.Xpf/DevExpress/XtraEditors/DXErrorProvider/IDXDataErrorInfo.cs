// Stand-in for DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo: a row that reports its own cell errors.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);

        void GetError(ErrorInfo info);
    }
}
