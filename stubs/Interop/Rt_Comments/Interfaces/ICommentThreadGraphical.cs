// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentThreadGraphical: a thread placed on a document area.
namespace Rt_Comments.Interfaces
{
    public interface ICommentThreadGraphical : ICommentThread
    {
        IDrawingItem CreateDrawingItem(TDrawingItemType itemType);
        void AddDrawingItem(IDrawingItem item);
        int GetDrawingItemCount();
    }
}
