namespace Melnotro.Sch.DataModel.Interfaces
{
    /// <summary>
    /// The generators for ids unique within one schematic and within the whole project.
    /// </summary>
    public interface IUniqueIdGeneratorsProvider
    {
        IUniqueIdGenerator SchematicScopeGenerator { get; }
        IUniqueIdGenerator ProjectScopeGenerator { get; }
    }
}
