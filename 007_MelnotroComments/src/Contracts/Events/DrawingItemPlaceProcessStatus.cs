/*
 * Marks whether placing a drawing item has started or finished.
 */
namespace Melnotro.Comments.Contracts.Events
{
    public enum DrawingItemPlaceProcessStatus
    {
        Started,
        Finished
    }
}
