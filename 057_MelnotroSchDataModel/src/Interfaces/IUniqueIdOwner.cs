namespace Melnotro.Sch.DataModel.Interfaces
{
    /// <summary>
    /// An object whose unique id can be replaced or cleared.
    /// </summary>
    public interface IUniqueIdOwner
    {
        void UpdateUniqueId(string value);
        void ResetUniqueId();
    }
}
