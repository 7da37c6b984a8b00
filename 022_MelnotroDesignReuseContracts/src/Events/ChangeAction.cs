/*
 * The two kinds of change a reuse-item event can report: added or updated, or deleted.
 */
namespace Melnotro.DesignReuse.Contracts.Events
{
    public enum ChangeAction
    {
        AddOrUpdate,
        Delete
    }
}
