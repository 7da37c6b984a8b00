// Stand-in for the host's interop interface Rt_Comments.Interfaces.IExportCommentsPageRenderer.

namespace Rt_Comments.Interfaces
{
    public interface IExportCommentsPageRenderer
    {
        void Refresh();
        int GetPageCount();
        IExportCommentsPage GetPage(int pageNumber);
    }
}
