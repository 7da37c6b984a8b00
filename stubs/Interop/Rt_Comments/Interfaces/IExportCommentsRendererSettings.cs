// Stand-in for the host's interop interface Rt_Comments.Interfaces.IExportCommentsRendererSettings: page size and the device the report is measured on.

namespace Rt_Comments.Interfaces
{
    public interface IExportCommentsRendererSettings
    {
        int GetPageWidth();
        void SetPageWidth(int value);
        int GetPageHeight();
        void SetPageHeight(int value);
        System.IntPtr GetReferenceDC();
        void SetReferenceDC(System.IntPtr value);
    }
}
