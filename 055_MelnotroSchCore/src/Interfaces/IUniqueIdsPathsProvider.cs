/*
 * Declares listing the unique-id paths of one schematic, given its id.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Interfaces
{
    public interface IUniqueIdsPathsProvider
    {
        IEnumerable<string> GetAllUniqueIdsPaths(Layer2Id schematicId);
    }
}
