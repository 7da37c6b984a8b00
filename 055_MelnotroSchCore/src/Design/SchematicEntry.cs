/*
 * Records one schematic's place in the sheet hierarchy as lists of parent and child entry infos.
 * Parents are also indexed two ways: by their sheet symbol id and channel index pair, and by a
 * count of infos per sheet symbol. These indexes answer lookups without scanning the list.
 * AddParentSchematicInfo and RemoveParentSchematicInfo keep the list and both indexes in step,
 * while children have only a list. The copy constructor copies the containers but shares the info
 * objects themselves.
 */
using Melnotro.Sch.Layer2Base.Design;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Design
{
  public class SchematicEntry
  {
    #region Members

    public Layer2Id SchematicId { get; }

    private readonly List<SchematicEntryInfo> parentSchematicsInfos = new List<SchematicEntryInfo>();

    private readonly List<SchematicEntryInfo> childSchematicsInfos = new List<SchematicEntryInfo>();

    /// <summary>
    /// Keys are structural Tuple values, so a lookup with a freshly created tuple matches; each
    /// sheet symbol and channel pair may be added once, as Dictionary.Add throws on a repeat.
    /// </summary>
    private readonly Dictionary<Tuple<Layer2Id, int>, SchematicEntryInfo> parentSchematicsInfosMap = new Dictionary<Tuple<Layer2Id, int>, SchematicEntryInfo>();

    /// <summary>
    /// Count of <see cref="SchematicEntryInfo"/> for each distinct value of <see cref="SchematicEntryInfo.ParentSheetSymbolId"/>.
    /// </summary>
    private readonly Dictionary<Layer2Id, int> parentSheetSymbolIdToSchematicsInfosCount = new Dictionary<Layer2Id, int>();

    #endregion Members

    #region Constructors

    public SchematicEntry(Layer2Id schematicId)
    {
      SchematicId = schematicId;
    }

    /// <summary>
    /// Copies the containers but not the info objects, so both entries refer to the same
    /// SchematicEntryInfo instances.
    /// </summary>
    public SchematicEntry(SchematicEntry schematicEntry)
    {
      SchematicId = schematicEntry.SchematicId;

      parentSchematicsInfos.AddRange(schematicEntry.parentSchematicsInfos);
      childSchematicsInfos.AddRange(schematicEntry.childSchematicsInfos);

      foreach (var keyValuePair in schematicEntry.parentSchematicsInfosMap)
      {
        parentSchematicsInfosMap.Add(keyValuePair.Key, keyValuePair.Value);
      }

      foreach (var keyValuePair in schematicEntry.parentSheetSymbolIdToSchematicsInfosCount)
      {
        parentSheetSymbolIdToSchematicsInfosCount.Add(keyValuePair.Key, keyValuePair.Value);
      }
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Returns the live list behind a read-only type, so later adds, removals and sorting show
    /// through.
    /// </summary>
    public IReadOnlyList<SchematicEntryInfo> GetParentSchematicsInfos()
    {
      return parentSchematicsInfos;
    }

    public IReadOnlyList<SchematicEntryInfo> GetChildSchematicsInfos()
    {
      return childSchematicsInfos;
    }

    public SchematicEntryInfo GetParentSchematicInfo(Layer2Id parentSheetSymbolId, int channelIndex)
    {
      parentSchematicsInfosMap.TryGetValue(Tuple.Create(parentSheetSymbolId, channelIndex), out var schematicInfo);
      return schematicInfo;
    }

    public bool IsChildOfGivenSheetSymbol(Layer2Id parentSheetSymbolId)
    {
      return parentSheetSymbolIdToSchematicsInfosCount.ContainsKey(parentSheetSymbolId);
    }

    /// <summary>
    /// Updates the list, the pair map and the per-symbol count together. For example, adding infos
    /// for symbol S with channels 0 and 1 leaves the count for S at 2.
    /// </summary>
    public void AddParentSchematicInfo(SchematicEntryInfo parentSchematicInfo)
    {
      parentSchematicsInfos.Add(parentSchematicInfo);
      parentSchematicsInfosMap.Add(Tuple.Create(parentSchematicInfo.ParentSheetSymbolId, parentSchematicInfo.ChannelIndex), parentSchematicInfo);
      if (parentSheetSymbolIdToSchematicsInfosCount.TryGetValue(parentSchematicInfo.ParentSheetSymbolId, out var count))
      {
        parentSheetSymbolIdToSchematicsInfosCount[parentSchematicInfo.ParentSheetSymbolId] = count + 1;
      }
      else
      {
        parentSheetSymbolIdToSchematicsInfosCount[parentSchematicInfo.ParentSheetSymbolId] = 1;
      }
    }

    /// <summary>
    /// Needs an info whose symbol has a count entry, otherwise the indexer throws
    /// KeyNotFoundException. Continuing the example, removing channel 0 leaves S at 1, and removing
    /// channel 1 then deletes S, so IsChildOfGivenSheetSymbol(S) turns false. List.Remove drops
    /// only the first equal entry.
    /// </summary>
    public void RemoveParentSchematicInfo(SchematicEntryInfo parentSchematicInfo)
    {
      parentSchematicsInfos.Remove(parentSchematicInfo);
      parentSchematicsInfosMap.Remove(Tuple.Create(parentSchematicInfo.ParentSheetSymbolId, parentSchematicInfo.ChannelIndex));
      var count = parentSheetSymbolIdToSchematicsInfosCount[parentSchematicInfo.ParentSheetSymbolId];
      if (count != 1)
      {
        parentSheetSymbolIdToSchematicsInfosCount[parentSchematicInfo.ParentSheetSymbolId] = count - 1;
      }
      else
      {
        parentSheetSymbolIdToSchematicsInfosCount.Remove(parentSchematicInfo.ParentSheetSymbolId);
      }
    }

    public void AddChildSchematicInfo(SchematicEntryInfo childSchematicInfo)
    {
      childSchematicsInfos.Add(childSchematicInfo);
    }

    public void RemoveChildSchematicInfo(SchematicEntryInfo childSchematicInfo)
    {
      childSchematicsInfos.Remove(childSchematicInfo);
    }

    /// <summary>
    /// Uses the default ordering of SchematicEntryInfo and reorders only the two lists; the map and
    /// counts do not depend on order.
    /// </summary>
    public void SortSchematicsInfos()
    {
      parentSchematicsInfos.Sort();
      childSchematicsInfos.Sort();
    }

    #endregion Methods
  }
}
