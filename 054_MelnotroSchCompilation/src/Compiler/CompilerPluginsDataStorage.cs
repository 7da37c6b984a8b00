using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;

namespace Melnotro.Sch.Compilation.Compiler
{
    /// <summary>
    /// Keeps what the compiler plugins pick up after a compilation: the unique-id changes made to
    /// the schematics (for example when a sheet is copied), by the project version they belong to.
    /// </summary>
    public class CompilerPluginsDataStorage
    {
        private readonly object sync = new object();
        private readonly List<(int ProjectVersion, string SchematicPath, IReadOnlyList<UniqueIdMappingInfo> Mappings)> uniqueIdMappings =
            new List<(int ProjectVersion, string SchematicPath, IReadOnlyList<UniqueIdMappingInfo> Mappings)>();

        public void AddUniqueIdMappings(IEnumerable<(int ProjectVersion, string SchematicPath, IReadOnlyList<UniqueIdMappingInfo> Mappings)> mappings)
        {
            lock (sync)
            {
                uniqueIdMappings.AddRange(mappings);
            }
        }

        /// <summary>
        /// Removes and gives the mappings made up to the given project version, by schematic path
        /// (paths compared ignoring case); mappings of one sheet from several versions are joined
        /// in version order.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyList<UniqueIdMappingInfo>> TakeUniqueIdMappings(int projectVersion)
        {
            lock (sync)
            {
                var taken = uniqueIdMappings.Where(mapping => mapping.ProjectVersion <= projectVersion).OrderBy(mapping => mapping.ProjectVersion).ToList();
                uniqueIdMappings.RemoveAll(mapping => mapping.ProjectVersion <= projectVersion);
                return taken
                    .GroupBy(mapping => mapping.SchematicPath, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(group => group.Key, group => (IReadOnlyList<UniqueIdMappingInfo>)group.SelectMany(mapping => mapping.Mappings).ToList(),
                        StringComparer.OrdinalIgnoreCase);
            }
        }
    }
}
