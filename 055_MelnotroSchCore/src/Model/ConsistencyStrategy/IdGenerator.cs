using System.Collections.Generic;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Model.ConsistencyStrategy
{
  /// <summary>
  /// Class which can generate new unique identifiers for database objects or stores existing ones.
  /// </summary>
  public class IdGenerator : UniqueIdGenerator, IIdGenerator
  {
    /// <summary>
    /// Fixed at construction; the parameterless and mapping constructors leave it false.
    /// </summary>
    public override bool IsTemporary { get; }

    /// <summary>
    /// Constructor.
    /// Creates an IdGenerator instance with an empty <see cref="SetIds"/> collection.
    /// </summary>
    public IdGenerator()
    {
      IsTemporary = false;
    }

    /// <summary>
    /// Constructor.
    /// Creates an IdGenerator instance with an empty <see cref="SetIds"/> collection.
    /// </summary>
    public IdGenerator(bool isTemporary)
    {
      IsTemporary = isTemporary;
    }

    /// <summary>
    /// Constructor.<br/>
    /// Creates an IdGenerator instance with an empty <see cref="SetIds"/> collection.
    /// Initializes the mapping collection of unique IDs.
    /// </summary>
    /// <param name="uniqueIdsMappings">Collection containing the mapping of unique IDs</param>
    public IdGenerator(Dictionary<string, string> uniqueIdsMappings) : base(uniqueIdsMappings)
    {
    }

    /// <summary>
    /// Generates a new unique ID, adds it to <see cref="SetIds"/> collection and returns it.
    /// </summary>
    /// <returns>A unique identifier that has been generated.</returns>
    public Layer2Id GenerateId()
    {
      // Wraps the generated string, which the base generator records so it is not handed out
      // again.
      return new Layer2Id(GenerateUniqueId());
    }

    /// <summary>
    /// One instance serves both scopes, so schematic and project IDs come from the same pool and
    /// cannot collide.
    /// </summary>
    public IIdGenerator SchematicScopeGenerator => this;
    public IIdGenerator ProjectScopeGenerator => this;
  }
}
