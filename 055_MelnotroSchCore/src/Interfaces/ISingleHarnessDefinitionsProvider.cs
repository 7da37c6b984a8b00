/*
 * Declares access to the schematic harness definitions as a sequence and to the custom harness
 * definitions in a read-only map keyed by text.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Model.Harness;

namespace Melnotro.Sch.Core.Interfaces
{
    public interface ISingleHarnessDefinitionsProvider
    {
        IEnumerable<SchematicHarnessDefinitionsStatic> GetSchematicHarnessDefinitions();
        IReadOnlyDictionary<string, CustomHarnessDefinitionsStatic> GetCustomHarnessDefinitionsMap();
    }
}
