/*
 * Bundles a schematic-scope and a project-scope ID generator supplied by the caller, and exposes
 * each one under both generator interfaces.
 */
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.DataModel.Interfaces;

namespace Melnotro.Sch.Core.Model.ConsistencyStrategy
{
  public class IdGeneratorsProvider : IIdGeneratorsProvider
  {
    /// <summary>
    /// These explicit members return the same instances as the typed properties, so both interfaces
    /// see identical generators.
    /// </summary>
    IUniqueIdGenerator IUniqueIdGeneratorsProvider.SchematicScopeGenerator => SchematicScopeGenerator;
    IUniqueIdGenerator IUniqueIdGeneratorsProvider.ProjectScopeGenerator => ProjectScopeGenerator;
    public IIdGenerator SchematicScopeGenerator { get; }
    public IIdGenerator ProjectScopeGenerator { get; }
    
    public IdGeneratorsProvider(IIdGenerator schematicScopeGenerator, IIdGenerator projectScopeGenerator)
    {
      SchematicScopeGenerator = schematicScopeGenerator;
      ProjectScopeGenerator = projectScopeGenerator;
    }
  }
}
