namespace Melnotro.Sch.DataModel.Interfaces
{
    /// <summary>
    /// An object that remembers the unique id it had before the last change, so the change can be
    /// reverted.
    /// </summary>
    public interface IKeepPreviousUniqueId
    {
        void ResetUniqueIdPrevious();
    }
}
