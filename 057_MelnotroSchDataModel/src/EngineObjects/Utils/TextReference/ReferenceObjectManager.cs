/*
 * Exposes component parts and nets as reference targets and converts between reference objects and
 * the small JSON payload stored inside text. Lookups by type read a per-type list of handle
 * strings from referenceObjectsCache after InitCacheForObjectTypeId runs for that type, and wrap
 * each entry in a ReferenceObject. JumpToObject passes the JSON to TextObjectParser to build a
 * cross-probe command, resolved against the project of the document given to the constructor.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Newtonsoft.Json;
using RT_ProductFeatureInterfaces;
using RT_Workspace;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference
{
  public partial class ReferenceObjectManager : IReferenceObjectManager
  {
    /// <summary>
    /// Fixed order of types; GetAvailableObjectType indexes this array directly, so an index
    /// outside 0..1 throws.
    /// </summary>
    private static readonly TWorkspaceObjectId[] AvailableObjectTypes =
    {
      TWorkspaceObjectId.RWOB_ComponentParts,
      TWorkspaceObjectId.RWOB_Nets
    };

    private readonly IDocument flattenedDocument;
    private Dictionary<TWorkspaceObjectId, List<string>> referenceObjectsCache;

    public ReferenceObjectManager(IDocument flattenedDocument)
    {
      this.flattenedDocument = flattenedDocument;
    }

    public int GetAvailableObjectTypesCount()
    {
      return AvailableObjectTypes.Length;
    }

    public TWorkspaceObjectId GetAvailableObjectType(int index)
    {
      return AvailableObjectTypes[index];
    }

    public int GetReferenceObjectsCount(TWorkspaceObjectId referenceObjectTypeId)
    {
      // The dictionary indexer below throws when no entry exists, so InitCacheForObjectTypeId for
      // this type must run first.
      InitCacheForObjectTypeId(referenceObjectTypeId);
      return referenceObjectsCache[referenceObjectTypeId].Count;
    }

    public IReferenceObject GetReferenceObject(TWorkspaceObjectId referenceObjectTypeId, int index)
    {
      InitCacheForObjectTypeId(referenceObjectTypeId);
      return new ReferenceObject(referenceObjectsCache[referenceObjectTypeId][index]);
    }

    /// <summary>
    /// Lazily yields objects(0) through objects(objectCount - 1); nothing is fetched until the
    /// sequence is enumerated.
    /// </summary>
    private static IEnumerable<T> GetObjects<T>(int objectCount, Func<int, T> objects) where T : IDMObject
    {
      for (var i = 0; i < objectCount; i++)
      {
        yield return objects(i);
      }
    }

    public IReferenceObject GetReferenceObjectByJson(string json)
    {
      var referenceData = JsonConvert.DeserializeObject<ReferenceData>(json);
      // A JSON literal null deserializes to null and yields no reference object.
      return referenceData == null ? null : new ReferenceObject(referenceData.Id);
    }

    public string GetJsonByReferenceObject(IReferenceObject referenceObject)
    {
      var data = new ReferenceData
      {
        Id = referenceObject.SchHandle(),
      };
      // Json.NET writes each backslash in the handle as two; the Replace turns them back into one,
      // and FindObjectByJson doubles them again before parsing.
      return JsonConvert.SerializeObject(data).Replace(@"\\", @"\");
    }

    public void JumpToObject(string json)
    {
      var crossProbe = TextObjectParser.CrossProbeForJson(json, flattenedDocument.DM_Project());
      DXP.Utils.MessageRouterSendCommandToModule("WorkspaceManager:View", crossProbe);
    }
  }

  internal class ReferenceData
  {
    public string Id { get; set; }
  }
}
