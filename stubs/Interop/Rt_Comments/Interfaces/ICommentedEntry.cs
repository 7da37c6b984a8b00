// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentedEntry: a document item (a BOM row) that carries comment threads.
using System.Collections.Generic;

namespace Rt_Comments.Interfaces
{
    public interface ICommentedEntry
    {
        IEnumerable<ICommentThread> GetComments();
        /// <summary>Starts a thread on the item with a screenshot (an HBITMAP); null when none was made.</summary>
        ICommentThread CreateComment(System.IntPtr screenshot);
    }
}
