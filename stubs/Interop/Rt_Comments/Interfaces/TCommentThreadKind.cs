// Stand-in for the host's interop enum Rt_Comments.Interfaces.TCommentThreadKind (CTK_Graphical is the other spelling of ctkGraphical).

namespace Rt_Comments.Interfaces
{
    public enum TCommentThreadKind
    {
        ctkNone,
        ctkGraphical,
        ctkNetLink,
        CTK_Graphical = ctkGraphical
    }
}
