using System.Collections.Generic;
using RT_Workspace;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference
{
  public partial class ReferenceObjectManager
  {
    /// <summary>
    /// Lists the schematic handles of the flattened document's objects of this type once: every
    /// sub-part of every component, or every net. Other types get an empty list.
    /// </summary>
    private void InitCacheForObjectTypeId(TWorkspaceObjectId referenceObjectTypeId)
    {
      if (referenceObjectsCache == null)
      {
        referenceObjectsCache = new Dictionary<TWorkspaceObjectId, List<string>>();
      }
      if (referenceObjectsCache.ContainsKey(referenceObjectTypeId))
      {
        return;
      }
      var handles = new List<string>();
      switch (referenceObjectTypeId)
      {
        case TWorkspaceObjectId.RWOB_ComponentParts:
          foreach (var component in GetObjects(flattenedDocument.DM_ComponentCount(), flattenedDocument.DM_Components))
          {
            foreach (var part in GetObjects(component.DM_SubPartCount(), component.DM_SubParts))
            {
              handles.Add(part.DM_SchHandle());
            }
          }
          break;
        case TWorkspaceObjectId.RWOB_Nets:
          foreach (var net in GetObjects(flattenedDocument.DM_NetCount(), flattenedDocument.DM_Nets))
          {
            handles.Add(net.DM_SchHandle());
          }
          break;
      }
      referenceObjectsCache[referenceObjectTypeId] = handles;
    }
  }
}
