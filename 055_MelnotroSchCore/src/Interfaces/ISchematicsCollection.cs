/*
 * Declares a read-only view of a project's schematics, reachable by id or by name, with existence
 * checks, Try lookups and the schematics' file paths.
 */
using System.Collections.Generic;
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Interfaces
{
    public interface ISchematicsCollection : IProjectDocumentsRelation
    {
        IEnumerable<Layer2Id> Ids { get; }
        IEnumerable<SchematicData> Values { get; }
        SchematicData Get(Layer2Id schematicId);
        SchematicData Get(string schematicName);
        Layer2Id GetId(string schematicName);
        bool Contains(Layer2Id schematicId);
        bool Contains(string schematicName);
        /// <summary>
        /// The Try forms report an unknown schematic through their bool result.
        /// </summary>
        bool TryGet(Layer2Id schematicId, out SchematicData schematic);
        bool TryGetId(string schematicName, out Layer2Id schematicId);
        IEnumerable<string> GetFilesPaths();
    }
}
