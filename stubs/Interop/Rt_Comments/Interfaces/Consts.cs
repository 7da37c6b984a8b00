// Stand-in for the host's interop constants Rt_Comments.Interfaces.Consts: the names comment thread kinds travel under.
using System.Collections.Generic;

namespace Rt_Comments.Interfaces
{
    public static class Consts
    {
        public static readonly Dictionary<TCommentThreadKind, string> cCommentThreadKindStrings = new Dictionary<TCommentThreadKind, string>
        {
            { TCommentThreadKind.ctkNone, "None" },
            { TCommentThreadKind.ctkGraphical, "Graphical" },
            { TCommentThreadKind.ctkNetLink, "NetLink" }
        };
    }
}
