/*
 * Two-state resolve status of a thread; Resolved has the value 0, so it is the default.
 */
namespace Melnotro.Comments.Contracts.Model
{
    public enum ThreadResolveStatus
    {
        Resolved,
        Unresolved
    }
}
