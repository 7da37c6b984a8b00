/*
 * Builds a copy of a SchematicData marked with the DeepCopy state, while OriginalState still
 * reports the state of the schematic it was copied from.
 */
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Core.Design
{
    public sealed class SchematicDataDeepCopy : SchematicData
    {
        public override SchematicDataState OriginalState { get; }
        public SchematicDataDeepCopy(SchematicData schematic) : base(schematic, SchematicDataState.DeepCopy)
        {
            OriginalState = schematic.OriginalState;
        }
    }
}
