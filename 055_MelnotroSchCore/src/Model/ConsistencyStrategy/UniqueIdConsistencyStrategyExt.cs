using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Model.ConsistencyStrategy
{
  /// <summary>
  /// See AD-1016 requirements.
  /// </summary>
  public class UniqueIdConsistencyStrategyExt : UniqueIdConsistencyStrategy
  {
    /// <summary>
    /// A shared empty list returned when nothing changed, so callers never receive null and no list
    /// is allocated.
    /// </summary>
    public static readonly IReadOnlyList<UniqueIdMappingInfo> EmptyMappingInfos = new List<UniqueIdMappingInfo>();
    
    private List<UniqueIdMappingInfo> mappingInfos;
    
    private UniqueIdConsistencyStrategyExt(IUniqueIdGeneratorsProvider generatorsProvider, IFixUniqueIdsContext context)
      : base(generatorsProvider, context)
    {
    }

    /// <summary>
    /// Returns an empty list without touching the sheet when the generator cannot be attached. Any
    /// recorded change marks the sheet as having unsaved ID changes.
    /// </summary>
    public static IReadOnlyList<UniqueIdMappingInfo> FixUniqueIdsIfRequired(SchDataSheet dataSheet, IUniqueIdGeneratorsProvider generatorsProvider, IFixUniqueIdsContext context)
    {
      if (!dataSheet.TrySetUniqueIdGenerator(generatorsProvider.SchematicScopeGenerator))
        return EmptyMappingInfos;
      
      var strategy = new UniqueIdConsistencyStrategyExt(generatorsProvider, context);
      var mappingInfos = strategy.FixUniqueIdsInternal(dataSheet);
      if (mappingInfos.Count != 0)
      {
        dataSheet.SetHasUnsavedUniqueIdsChanges(true);
      }
      return mappingInfos;
    }

    /// <summary>
    /// Only device sheet mappings are repaired here, and no per-sheet context is needed, so the
    /// context is null.
    /// </summary>
    public static IReadOnlyList<UniqueIdMappingInfo> FixUniqueIdsAndIds(ProjectData project)
    {
      // No additional fixing validation for free documents. See O35058 for more details.
      if (PathHelper.IsFreeDocumentsProject(project.ProjectFilePath))
        return EmptyMappingInfos;

      var strategy = new UniqueIdConsistencyStrategyExt(project.IdGenerator, null);
      return strategy.FixUniqueIdsAndIdsInternal(project);
    }

    private IReadOnlyList<UniqueIdMappingInfo> FixUniqueIdsInternal(SchDataSheet dataSheet)
    {
      var originalUniqueId = dataSheet.GetUniqueId();
      // Sheet uid from project can be empty for a new sheet.
      var sheetUniqueIdFromProject = Context.SheetUniqueIdFromProject;

      var isSheetUniqueIdRegenerated = false;
      // An empty project ID means a new sheet, and the sheet's own unique ID is kept as it is.
      if (sheetUniqueIdFromProject.Length != 0 && !sheetUniqueIdFromProject.Equals(originalUniqueId))
      {
        // Sheet UID is stored in the source only, let's process it manually.
        dataSheet.UpdateUniqueId(sheetUniqueIdFromProject);
        isSheetUniqueIdRegenerated = true;
      }
      
      // This must run after the sheet ID is applied, because regeneration may still replace the
      // sheet ID.
      RegenerateUniqueIds(dataSheet);

      if (isSheetUniqueIdRegenerated)
      {
        // If regeneration kept the project ID, one step is recorded. Otherwise the intermediate
        // step is removed and a single old-to-final mapping is recorded, so no chain of two steps
        // is stored.
        if (sheetUniqueIdFromProject.Equals(dataSheet.GetUniqueId()))
        {
          AddMappingInfo(originalUniqueId, sheetUniqueIdFromProject, TObjectId.SheetEntry);
        }
        else
        {
          var newSheetUniqueId = dataSheet.GetUniqueId();
          RemoveMappingInfo(sheetUniqueIdFromProject, newSheetUniqueId, TObjectId.SheetEntry);
          AddMappingInfo(originalUniqueId, newSheetUniqueId, TObjectId.SheetEntry);
        }
      }

      return mappingInfos ?? EmptyMappingInfos;
    }

    /// <summary>
    /// Ignores <see cref="UniqueIdConsistencyStrategy.IsOldUniqueIdInvalid(ISchDataObject, IFixUniqueIdsContext)"/>
    /// because regeneration of unique ID is needed to revert changes made by running consistency strategies earlier.
    /// </summary>
    private void RegenerateUniqueIds(ISchDataObject dataObject)
    {
      RegenerateUniqueId(dataObject);

      // Regeneration of unique IDs affects collections. Root collections also should be processed.
      if (dataObject is ISchDataContainer schDataContainer)
      {
        // Iterate over child objects, not fields.
        for (int objIndex = 0; objIndex < schDataContainer.Count(); objIndex++)
        {
          var schDataObject = schDataContainer.GetAt(objIndex);
          // Only objects that need a handle are visited; their children are reached only through
          // them.
          if (schDataObject.HandleNeeded())
          {
            RegenerateUniqueIds(schDataObject);
          }
        }

        // Iterate over fields, not child objects.
        foreach (var schDataObject in schDataContainer.GetFieldObjects())
        {
          if (schDataObject.HandleNeeded())
          {
            RegenerateUniqueIds(schDataObject);
          }
        }
      }
    }

    private IReadOnlyList<UniqueIdMappingInfo> FixUniqueIdsAndIdsInternal(ProjectData project)
    {
      // Device sheets can have an incorrect mapping info.
      // Example:
      // 1. Open schematic1 containing component1 in one instance.
      // 2. Regeneration happens and component1_old -> component1_regeneration mapping is added.
      // 3. Component is detached (device sheet is created) from component1_old,
      //    but component1_old_old -> component1 mapping is added to device sheet.
      //    So two mappings step per opening in schematic is included in a generated device sheet.
      foreach (var schematic in project.Schematics.Values)
      {
        if (schematic.IsDeviceSheet && schematic.UniqueIdMappingInfos.Count != 0)
        {
          TryRevertUniqueIdRegenerationsFromDeviceSheet(schematic, project);
          // Once every mapping has been reverted, the sheet no longer holds unsaved ID changes.
          if (schematic.UniqueIdMappingInfos.Count == 0)
          {
            schematic.SchData.SetHasUnsavedUniqueIdsChanges(false);
          }
        }
      }
      
      return mappingInfos ?? EmptyMappingInfos;
    }

    /// <summary>
    /// Fixes device sheet mapping records which include unique ID regenerations from a schematic
    /// sheet triggered by <see cref="UniqueIdConsistencyStrategy.IsOldUniqueIdInvalid(ISchDataObject, IFixUniqueIdsContext)"/>,
    /// by removal of regenerated unique IDs and mapping them to original IDs. This is an inverted
    /// <see cref="UniqueIdConsistencyStrategy.ChangeAndMapUniqueIdToPrevious"/> operation.<br/>
    /// E.g. a device sheet may contain "A_id1_old" and "B_id2_regen" new IDs, and schematic sheet may contain
    /// "A_id1_old" and "B_id2_old" old IDs. The device sheet refers schematic ID, so regeneration of device sheet ID
    /// is needed, however "B_id2" was updated outside of device sheet. This method detects this and
    /// maps "B_id2_regen" to "B_id2" for device sheet and maps  "B_id2_old" to "B_id2_regen" for schematic sheet.
    /// </summary>
    private void TryRevertUniqueIdRegenerationsFromDeviceSheet(SchematicData deviceSheet, ProjectData project)
    {
      // Convert to a list to iterate a copy and not break "foreach" by exclusion during iteration.
      foreach (var deviceSheetMappingInfo in deviceSheet.UniqueIdMappingInfos.ToList())
      {
        // Sheet UID verification is currently not needed (shouldn't be updated outside the device sheet).
        if (deviceSheetMappingInfo.ObjectType == TObjectId.SheetEntry)
          continue;
        
        var originalUniqueId = deviceSheetMappingInfo.OldUniqueId;
        // A mapping is processed only when its old ID still resolves to an object on a regular
        // schematic sheet and both owners have schematic data.
        var originalUniqueIdInProject = project.GetCoreObject(new Layer2Id(originalUniqueId));
        var schematic = originalUniqueIdInProject?.GetSchematic(project);
        
        // Only objects from a regular schematic sheet are processed.
        if (schematic == null || schematic.IsDeviceSheet)
          continue;
        
        var originalUniqueIdOwnerData = (originalUniqueIdInProject as IHasSchData)?.GetSchData();
        var regeneratedUniqueId = deviceSheetMappingInfo.NewUniqueId;
        var regeneratedUniqueIdInProject = deviceSheet.GetCoreObject(new Layer2Id(regeneratedUniqueId));
        var regeneratedUniqueIdOwnerData = (regeneratedUniqueIdInProject as IHasSchData)?.GetSchData();
        if (originalUniqueIdOwnerData == null || regeneratedUniqueIdOwnerData == null)
          continue;

        var generator = GeneratorsProvider.ProjectScopeGenerator;
        // The swap of IDs between two sheets runs under the generator's lock, so no other ID can
        // be generated in between.
        generator.LockAndExecute(() =>
        {
          RevertUniqueIdRegenerationFromDeviceSheet(deviceSheetMappingInfo, deviceSheet,
            regeneratedUniqueIdOwnerData, schematic, originalUniqueIdOwnerData, project, generator);
        });

        // The reverted schematic has gained mappings that must be saved.
        if (schematic.UniqueIdMappingInfos.Count != 0)
        {
          schematic.SchData.SetHasUnsavedUniqueIdsChanges(true);
        }
      }
    }

    /// <summary>
    /// See the parent method description.
    /// </summary>
    private void RevertUniqueIdRegenerationFromDeviceSheet(UniqueIdMappingInfo deviceSheetMappingInfo,
      SchematicData deviceSheet, ISchDataObject regeneratedUniqueIdOwnerData,
      SchematicData schematic, ISchDataObject originalUniqueIdOwnerData,
      ProjectData project, IUniqueIdGenerator generator)
    {
      var newUniqueId = GetNewUniqueIdForCurrentOwnerOfOriginalUniqueId(deviceSheetMappingInfo,
        deviceSheet, schematic, originalUniqueIdOwnerData, generator);
      var originalUniqueId = deviceSheetMappingInfo.OldUniqueId;
      var regeneratedUniqueId = deviceSheetMappingInfo.NewUniqueId;

      // Objects are processed here (inside the project, not schematic files), so it's not needed
      // to wait for their opening to fix their unique IDs. See O35058 for more details.
      UpdateAffectedObjects(originalUniqueIdOwnerData, newUniqueId, schematic, project, generator);
      // The device sheet object gets its original ID back, and the schematic object takes the new
      // auxiliary ID.
      UpdateAffectedObjects(regeneratedUniqueIdOwnerData, originalUniqueId, deviceSheet, project, generator);

      // Do not allow old regenerated ID (same as schematic original ID) to be regenerated
      // again when opening schematic or device sheet (this will happen using the
      // above regeneration logic) and generate one more git diff by spawning one more new ID.
      generator.ExcludeUniqueId(regeneratedUniqueId);
    }

    private string GetNewUniqueIdForCurrentOwnerOfOriginalUniqueId(UniqueIdMappingInfo deviceSheetMappingInfo,
      SchematicData deviceSheet, SchematicData schematic, ISchDataObject originalUniqueIdOwnerData,
      IUniqueIdGenerator generator)
    {
      var originalUniqueId = deviceSheetMappingInfo.OldUniqueId;
      
      // Free the ID needed for new auxiliary ID.
      var newUniqueIdForOriginalUniqueIdOwnerInDeviceSheet = deviceSheetMappingInfo.NewUniqueId;
      // Frees the reservation of the regenerated ID so it does not stay bound to a stale handle.
      if (generator.TryGetSchHandleByUniqueIdMapping(newUniqueIdForOriginalUniqueIdOwnerInDeviceSheet, out string
            reservedSchHandleForMapping))
      {
        generator.ExcludeUniqueIdMapping(reservedSchHandleForMapping);
      }

      // Remove the processed mapping from the device sheet mappings collection.
      var deviceSheetMappingInfos = new List<UniqueIdMappingInfo>(deviceSheet.UniqueIdMappingInfos);
      // The list is replaced rather than modified, so any holder of the previous list does not see
      // it change.
      deviceSheetMappingInfos.Remove(deviceSheetMappingInfo);
      deviceSheet.UniqueIdMappingInfos = deviceSheetMappingInfos;
      
      // New regeneration in schematic should be added here.
      var auxiliaryNewUniqueId = generator.GenerateAndAddUniqueId();
      var newSchematicMappingInfo =
        new UniqueIdMappingInfo(originalUniqueId, auxiliaryNewUniqueId, originalUniqueIdOwnerData.GetObjectID());
      var schematicMappingInfos = schematic.UniqueIdMappingInfos;
      // Two strategy-level mappings are recorded: the original owner moves to the auxiliary ID,
      // and the device sheet object returns from its regenerated ID to the original.
      AddMappingInfo(newSchematicMappingInfo);

      // Current owner of the original unique ID should get a new unique ID in the schematic, try to replace
      // regenerated IDs by such new one (if any) to not store unneeded step.
      AddMappingInfo(
        new UniqueIdMappingInfo(newUniqueIdForOriginalUniqueIdOwnerInDeviceSheet, originalUniqueId,
          deviceSheetMappingInfo.ObjectType));
      // An existing schematic mapping whose target is the original ID is folded into one step,
      // from its own old ID to the auxiliary ID.
      var newMappingToReplace = schematicMappingInfos.FirstOrDefault(
        mappingInfo => mappingInfo.NewUniqueId.Equals(originalUniqueId));
      // Can be that the original unique ID owner is an added object in the device sheet,
      // and this memory-only regeneration is in-memory only, so there is nothing to change in schematic.
      if (newMappingToReplace != null)
      {
        // A schematic mapping without a matching generator mapping breaks the invariant between
        // sheet and generator, so the method throws.
        if (generator.TryGetSchHandleByUniqueIdMapping(originalUniqueId, out string schematicMappingSchHandle))
        {
          generator.AddOrSetUniqueIdMapping(schematicMappingSchHandle, auxiliaryNewUniqueId);
          newSchematicMappingInfo = new UniqueIdMappingInfo(
            newMappingToReplace.OldUniqueId, auxiliaryNewUniqueId, originalUniqueIdOwnerData.GetObjectID());
          
          // Replace the mapping that is being substituted by the new one.
          var newSchematicMappingInfos = new List<UniqueIdMappingInfo>(schematicMappingInfos) { newSchematicMappingInfo };
          newSchematicMappingInfos.Remove(newMappingToReplace);
          schematic.UniqueIdMappingInfos = newSchematicMappingInfos;
        }
        else
        {
          // There can be no MappingInfo in a sheet without the according generator MappingSchHandle.
          throw new InvalidOperationException(
            "UniqueIdMappingInfo can't exist in SchematicData without an equivalent in related IUniqueIdGenerator.");
        }
      }
      else
      {
        // Handle case when UniqueIdMappingInfo is missed, so should be added.
        var schHandleForModifiedMapping = UniqueIdGeneratorUtils.GetSchHandleForMapping(originalUniqueIdOwnerData, Context);
        // Can be an empty line if the object is set to ignore for mapping.
        if (generator.TryGetSchHandleByUniqueIdMapping(originalUniqueId, out var oldExistingMapping))
        {
          // UniqueIdGeneratorMapping should exist in provided generator, then SchData
          // also should have corresponding UniqueIdMappingInfo.
          generator.ExcludeUniqueIdMapping(oldExistingMapping);
          
          // Add UniqueIdGeneratorMapping.
          // SchHandle can be not available to the generator (e.g. when the file is not opened).
          generator.AddOrSetUniqueIdMapping(schHandleForModifiedMapping, auxiliaryNewUniqueId);
          
          // Add UniqueIdMappingInfo.
          schematic.UniqueIdMappingInfos = new List<UniqueIdMappingInfo>(schematicMappingInfos) { newSchematicMappingInfo };
        }
        else if (!string.IsNullOrEmpty(schHandleForModifiedMapping) &&
          UniqueIdGeneratorUtils.IsOnlyOrLastObjectWithGivenSchHandle(generator, schHandleForModifiedMapping,
            originalUniqueIdOwnerData))
        {
          // A mapping is added only when this object is the only or last holder of its handle;
          // otherwise no mapping is stored.
          generator.AddOrSetUniqueIdMapping(schHandleForModifiedMapping, auxiliaryNewUniqueId);
          schematic.UniqueIdMappingInfos = new List<UniqueIdMappingInfo>(schematicMappingInfos) { newSchematicMappingInfo };
        }
      }
      
      return auxiliaryNewUniqueId;
    }

    private void UpdateAffectedObjects(ISchDataObject dataObject, string newUniqueId, SchematicData schematic, ProjectData project, IUniqueIdGenerator generator)
    {
      // Loaded sheets are edited through a temporary in-memory builder, and open or externally
      // changed ones through the owner's builder. Any other state throws.
      switch (schematic.State)
      {
        case SchematicDataState.Loaded:
          {
            // Builder is in memory only so it doesn't matter how this builder will be disposed.
            var schematicBuilder = SchematicBuilder.Create(schematic);
            UpdateAffectedObjects(dataObject, newUniqueId, schematicBuilder, generator);
            break;
          }

        case SchematicDataState.Opened:
        case SchematicDataState.ChangedExternally:
        {
          project.Owner.ExecuteUsingSchematicBuilder(schematic.GetFilePath(), schematicBuilder =>
            UpdateAffectedObjects(dataObject, newUniqueId, schematicBuilder, generator));
          break;
        }

        default:
          throw new ArgumentException($"SchematicData in the {schematic.State} state shouldn't be analyzed here.");
      }
    }

    /// <summary>
    /// Page is synchronized automatically so schematic cache will be up to date.
    /// </summary>
    private void UpdateAffectedObjects(ISchDataObject dataObject, string newUniqueId,
      SchematicBuilder schematicBuilder, IUniqueIdGenerator generator)
    {
      // Exclusion is switched off only for the delete, so removing the object does not exclude its
      // ID. The finally block restores it even if the delete throws.
      generator.DisableUniqueIdsExcluding();
      try
      {
        // Delete an existing object since it's not possible to update unique ID.
        var removeAction = new SchProcessAction();
        removeAction.DeleteObject(dataObject);
        schematicBuilder.ProcessObjectsSynchronized(removeAction);
      }
      finally
      {
        generator.EnableUniqueIdsExcluding();
      }

      // The ID can only change while the object is detached: delete, change the ID, then add it
      // back.
      RegenerateUniqueId(dataObject, newUniqueId, generator);

      // Restore the original object, but return it with a new unique ID.
      var restoreAction = new SchProcessAction();
      restoreAction.AddObject(dataObject);
      schematicBuilder.ProcessObjectsSynchronized(restoreAction);
    }

    protected override void RegenerateUniqueId(ISchDataObject dataObject, string newUniqueId, IUniqueIdGenerator generator)
    {
      var oldUniqueId = dataObject.GetUniqueId();
      
      base.RegenerateUniqueId(dataObject, newUniqueId, generator);
      if (dataObject is IKeepPreviousUniqueId keepPreviousUniqueIdHolder)
      {
        // The previous ID is cleared so the forced ID is not treated as a change that needs
        // reverting.
        keepPreviousUniqueIdHolder.ResetUniqueIdPrevious();
      }

      // If dataObject is a root document, it won't have HandleManager.
      // This mimics DxpResource.SetUniqueId() method, which also only updates HandleManager if
      // dataObject isn't a DxpResource (see O34071 for more details).
      if (!(dataObject is SchDataDocument))
      {
        // Document handles are keyed by unique ID, so the entry is moved from the old ID to the
        // new one.
        if ((dataObject as SchDataObject)?.GetDocument() is SchDataDocument document)
        {
          document.UpdateHandle(dataObject, oldUniqueId);
        }
      }
    }
    
    protected override void AddMappingInfo(string oldUniqueId, string newUniqueId, TObjectId objectType)
    {
      AddMappingInfo(new UniqueIdMappingInfo(oldUniqueId, newUniqueId, objectType));
    }

    private void AddMappingInfo(UniqueIdMappingInfo mappingInfo)
    {
      // Lazy initialization to not create a new empty collection for each API call.
      if (mappingInfos == null)
      {
        mappingInfos = new List<UniqueIdMappingInfo>();
      }
      mappingInfos.Add(mappingInfo);
    }

    private void RemoveMappingInfo(string oldUniqueId, string newUniqueId, TObjectId objectType)
    {
      // Removes only entries matching all three fields; nothing happens if no mapping was ever
      // added.
      mappingInfos?.RemoveAll(mappingInfo => mappingInfo.OldUniqueId.Equals(oldUniqueId) &&
        mappingInfo.NewUniqueId.Equals(newUniqueId) && mappingInfo.ObjectType == objectType);
    }
  }
}
