/*
 * Builds a SchematicData whose harness definitions come from one static, empty, case-insensitively
 * keyed dictionary passed to the base constructor. Every instance therefore shares that same
 * definitions object instead of getting one per sheet.
 */
using Melnotro.Sch.Core.Model.Harness;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Design
{
    /// <summary>
    /// Used for orphan document schematic sheets. Has an empty <see cref="HarnessDefinitions"/>.
    /// </summary>
    public sealed class SchematicDataPlaceholder : SchematicData
    {
        private static readonly SchematicHarnessDefinitionsStatic HarnessDefinitionsPlaceholder = new SchematicHarnessDefinitionsStatic(new Dictionary<string, Data.Project.Harness.HarnessConnectorDef>(StringComparer.OrdinalIgnoreCase));

        public SchematicDataPlaceholder(Layer2Id id, ISchDataSheet schData, Interfaces.IIdGenerator idGenerator, string filePath) : base(id, schData, idGenerator, filePath, HarnessDefinitionsPlaceholder)
        {

        }
    }
}
