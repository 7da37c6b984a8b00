/*
 * Immutable value pairing an object's replaced unique ID with its replacement and the object type;
 * the constructor stores them unchecked, and nothing changes them later.
 */
using Rt_Schematic;

namespace Melnotro.Sch.Core.Model.ConsistencyStrategy
{
  /// <summary>
  /// Information about unique ID regeneration.
  /// </summary>
  public class UniqueIdMappingInfo
  {
    public string OldUniqueId { get; }
    public string NewUniqueId { get; }
    public TObjectId ObjectType { get; }
    
    public UniqueIdMappingInfo(string oldUniqueId, string newUniqueId, TObjectId objectType)
    {
      OldUniqueId = oldUniqueId;
      NewUniqueId = newUniqueId;
      ObjectType = objectType;
    }
  }
}
