/*
 * Declares an id generator that creates new ids and maps unique ids to sch handles. It also hands
 * out separate generators for the schematic scope and the project scope.
 */
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Interfaces
{
    public interface IIdGenerator : IUniqueIdGenerator, IUniqueIdGeneratorsProvider, IIdGeneratorsProvider
    {
        Layer2Id GenerateId();
        bool TryGetSchHandleByUniqueIdMapping(string uniqueIdMapping, out string schHandle);
    }

    public interface IIdGeneratorsProvider : IUniqueIdGeneratorsProvider
    {
        IIdGenerator SchematicScopeGenerator { get; }
        IIdGenerator ProjectScopeGenerator { get; }
    }
}
