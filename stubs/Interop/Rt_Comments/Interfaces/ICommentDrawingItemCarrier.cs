// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentDrawingItemCarrier: the tool state of a drawing placed on a comment.
namespace Rt_Comments.Interfaces
{
    public interface ICommentDrawingItemCarrier : ICommentCarrier
    {
        uint GetColor();
        void SetColor(uint value);
        TDrawingLineSize GetLineSize();
        void SetLineSize(TDrawingLineSize value);
    }
}
