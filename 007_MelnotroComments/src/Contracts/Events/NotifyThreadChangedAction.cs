/*
 * Kinds of thread change: add, remove, update, reset and invalidate.
 */
namespace Melnotro.Comments.Contracts.Events
{
    public enum NotifyThreadChangedAction
    {
        Add,
        Remove,
        Update,
        Reset,
        Invalidate
    }
}
