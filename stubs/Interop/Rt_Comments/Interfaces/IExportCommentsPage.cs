// Stand-in for the host's interop interface Rt_Comments.Interfaces.IExportCommentsPage: one page of the comments report.

namespace Rt_Comments.Interfaces
{
    public interface IExportCommentsPage
    {
        void Draw(System.IntPtr dc);
        RT_Outputs.ILocatedHyperlinkList GetHyperlinks();
        bool GetIsEntireDocumentDesign();
        string GetEntireDocumentDesignID();
    }
}
