namespace Melnotro.Sch.Base.Utils
{
    /// <summary>
    /// Where a ContextSwitcher runs its work: on the main thread, or in place for the data model.
    /// </summary>
    public enum ExecutionContext
    {
        MainThread,
        DataModel
    }
}
