namespace Melnotro.Sch.DataModel.Interfaces
{
    /// <summary>
    /// The sheet whose unique ids are being checked.
    /// </summary>
    public interface IFixUniqueIdsContext
    {
        string SheetName { get; }
        string SheetUniqueIdFromProject { get; }
    }
}
