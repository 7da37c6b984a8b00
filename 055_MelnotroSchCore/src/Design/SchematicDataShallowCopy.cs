/*
 * Wraps a schematic through the sharing constructor with state CompleteWithShallowCopy, keeping
 * the source's OriginalState, so a copy of a copy reports the first sheet's state.
 */
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
  public sealed class SchematicDataShallowCopy : SchematicData
  {
    public override SchematicDataState OriginalState { get; }

    public SchematicDataShallowCopy(SchematicData schematic, ProjectData owner) : base(schematic, owner, SchematicDataState.CompleteWithShallowCopy)
    {
      OriginalState = schematic.OriginalState;
    }
  }
}
