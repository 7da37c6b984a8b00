/*
 * Reserves unique IDs for schematic data objects and decides when an object's ID must be replaced.
 * Three pools count as taken: IDs added directly, unmanaged IDs recorded with an object, and
 * non-schematic document IDs. An ID is treated as used if any pool holds it. A dictionary maps
 * schHandle strings to the ID their object should receive, and it is checked before the pools.
 * Public methods take one shared lock and delegate to private Internal helpers that assume the
 * lock is held; C# locks are reentrant, so nested calls on the same thread do not block.
 */
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.DataModel.Interfaces;
using RT_SchDataModel;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;

/// <summary>
/// Subclasses supply the starting mapping dictionary and may override IsTemporary. Both scope
/// generator properties return this same instance, so the two scopes share every pool and mapping.
/// </summary>
public abstract class UniqueIdGenerator : IUniqueIdGenerator, IUniqueIdGeneratorsProvider
{
    public virtual bool IsTemporary => false;

    public string ProjectFilePath { get; set; } = string.Empty;

    protected UniqueIdGenerator() : this(new Dictionary<string, string>())
    { }

    /// <summary>
    /// The dictionary is stored by reference, not copied, so mapping changes made here and by the
    /// caller affect the same object.
    /// </summary>
    protected UniqueIdGenerator(Dictionary<string, string> uniqueIdsMappings)
    {
        this.uniqueIdsMappings = uniqueIdsMappings;
    }

    /// <summary>
    /// Returns an ID found in no pool but does not record it. GenerateAndAddUniqueId is the call
    /// that reserves the ID in the same locked step.
    /// </summary>
    public string GenerateUniqueId()
    {
        lock (syncObject)
        {
            return GenerateUniqueIdInternal();
        }
    }

    public string GenerateAndAddUniqueId()
    {
        lock (syncObject)
        {
            return GenerateAndAddUniqueIdInternal();
        }
    }

    /// <summary>
    /// Records the ID together with this object; the pair is not added again if ContainsValue
    /// already reports it. An empty ID throws ArgumentException.
    /// </summary>
    public void AddUnmanagedUniqueId(string uniqueId, ISchDataObject dataObject)
    {
        lock (syncObject)
        {
            AddUnmanagedUniqueIdInternal(uniqueId, dataObject);
        }
    }

    /// <summary>
    /// Replaces the non-schematic pool wholesale. It is cleared first, so IDs missing from the new
    /// sequence stop counting as taken. An empty ID throws partway through, leaving only the IDs
    /// added before it.
    /// </summary>
    public void UpdateNonSchematicDocsUniqueIds(IEnumerable<string> uniqueIds)
    {
        lock (syncObject)
        {
            usedNonSchematicDocsUniqueIds.Clear();

            foreach (var uniqueId in uniqueIds)
            {
                AddNonSchematicDocUniqueId(uniqueId);
            }
        }
    }

    /// <summary>
    /// Checks whether a data object's unique ID needs to be regenerated. The needed check methods are performed in the following order:
    /// 1) Check regeneration due to the presence of a mapping.
    /// The unique ID is replaced by a mapping if the schHandle of the object is non-empty, the schematic sheet unique ID mappings
    /// dictionary contains the schHandle (Sheet Entry) and the owners of objects with this schHandle are the same.
    /// 2) Check regeneration due to unique ID absence or duplication.
    /// Even if there are not any mappings or mapping is else different, the data object's unique ID needs to be regenerated
    /// if the given ID is empty or the unique IDs generator contains the ID. If regeneration is required, then an existing mapping is redefined if any.
    /// </summary>
    /// <param name="uniqueId">The unique ID of the data object</param>
    /// <param name="schHandle">The unique string key combined from the Leaf Designator of the Sheet Symbol and the Shape Based Designator of the Sheet Entry</param>
    /// <param name="dataObject">Schematic Sheet Entry</param>
    /// <param name="newUniqueId">New unique ID if regeneration is required</param>
    /// <param name="hasMappingDefined">True if regeneration is required and the unique ID generator has assigned it </param>
    /// <returns>True if regeneration is required otherwise False</returns>
    public bool IsRegenerationOfUniqueIdRequired(
        string uniqueId,
        string schHandle,
        ISchDataObject dataObject,
        out string newUniqueId,
        out bool hasMappingDefined)
    {
        // A false result can still leave newUniqueId null or holding a mapped value, but the
        // second check overwrites both out values, so only its result counts.
        if (
            IsRegenerationRequiredDueToExistingMapping(schHandle, dataObject,
                out newUniqueId, out hasMappingDefined))
        {
            return true;
        }

        return IsRegenerationRequiredDueToAbsenceOrDuplication(uniqueId, schHandle, dataObject,
            out newUniqueId, out hasMappingDefined);
    }

    /// <summary>
    /// Applies only when the handle is non-empty, a mapping exists for it, and dataObject is a
    /// sheet or is the last object in its owner sheet carrying that handle, either directly or
    /// through a mapped ID. A mapped ID that is still free gets reserved. One already taken is
    /// replaced by a fresh ID, and the mapping is rewritten to that new ID.
    /// </summary>
    private bool IsRegenerationRequiredDueToExistingMapping(
        string schHandle,
        ISchDataObject dataObject,
        out string newUniqueId,
        out bool hasMappingDefined)
    {
        newUniqueId = string.Empty;
        hasMappingDefined = false;

        if (schHandle.Length != 0)
        {
            lock (syncObject)
            {
                // The utility calls TryGetSchHandleByUniqueIdMapping, which locks again; this
                // works only because the lock is reentrant on the same thread.
                if (uniqueIdsMappings.TryGetValue(schHandle, out newUniqueId)
                    && UniqueIdGeneratorUtils.IsOnlyOrLastObjectWithGivenSchHandle(this, schHandle, dataObject))
                {
                    if (ContainsUniqueId(newUniqueId))
                    {
                        newUniqueId = GenerateAndAddUniqueIdInternal();
                        uniqueIdsMappings[schHandle] = newUniqueId;
                    }
                    else
                    {
                        AddUniqueId(newUniqueId);
                    }

                    hasMappingDefined = true;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// An empty or taken ID gets a fresh reserved ID, and under the same last-object rule the
    /// handle is mapped to it. Otherwise the given ID is reserved and false returned. As a result,
    /// checking one ID twice reports it as a duplicate the second time.
    /// </summary>
    private bool IsRegenerationRequiredDueToAbsenceOrDuplication(
        string uniqueId,
        string schHandle,
        ISchDataObject dataObject,
        out string newUniqueId,
        out bool hasMappingDefined)
    {
        newUniqueId = string.Empty;
        hasMappingDefined = false;

        lock (syncObject)
        {
            if (uniqueId.Length == 0 || ContainsUniqueId(uniqueId))
            {
                newUniqueId = GenerateAndAddUniqueIdInternal();

                if (schHandle.Length != 0
                    && UniqueIdGeneratorUtils.IsOnlyOrLastObjectWithGivenSchHandle(this, schHandle, dataObject))
                {
                    uniqueIdsMappings[schHandle] = newUniqueId;
                    hasMappingDefined = true;
                }

                return true;
            }

            AddUniqueId(uniqueId);
        }

        return false;
    }

    public void ExcludeUniqueIds(IEnumerable<string> uniqueIds)
    {
        lock (syncObject)
        {
            foreach (var uniqueId in uniqueIds)
            {
                ExcludeUniqueIdInternal(uniqueId);
            }
        }
    }

    public void ExcludeUniqueId(string uniqueId)
    {
        lock (syncObject)
        {
            ExcludeUniqueIdInternal(uniqueId);
        }
    }

    public void ExcludeUnmanagedUniqueIds(IEnumerable<ISchDataObject> dataObjects)
    {
        lock (syncObject)
        {
            foreach (var dataObject in dataObjects)
            {
                ExcludeUnmanagedUniqueIdInternal(dataObject.GetUniqueId(), dataObject);
            }
        }
    }

    public void ExcludeUnmanagedUniqueId(string uniqueId, ISchDataObject dataObject)
    {
        lock (syncObject)
        {
            ExcludeUnmanagedUniqueIdInternal(uniqueId, dataObject);
        }
    }

    /// <summary>
    /// The flag is volatile, so a change made without the lock is seen by other threads. While it
    /// is false, ExcludeUniqueId(s) and ExcludeUnmanagedUniqueId(s) leave the pools untouched.
    /// </summary>
    public void EnableUniqueIdsExcluding()
    { allowExcludingUniqueIds = true; }

    public void DisableUniqueIdsExcluding()
    { allowExcludingUniqueIds = false; }

    /// <summary>
    /// Not governed by the excluding flag. Removing an absent handle does nothing.
    /// </summary>
    public void ExcludeUniqueIdMapping(string schHandle)
    {
        uniqueIdsMappings.Remove(schHandle);
    }

    /// <summary>
    /// Overwrites any ID already mapped to this handle.
    /// </summary>
    public void AddOrSetUniqueIdMapping(string schHandle, string uniqueIdMapping)
    {
        uniqueIdsMappings[schHandle] = uniqueIdMapping;
    }

    public bool TryGetSchHandleByUniqueIdMapping(string uniqueIdMapping, out string schHandle)
    {
        lock (syncObject)
        {
            return TryGetSchHandleByUniqueIdMappingInternal(uniqueIdMapping, out schHandle);
        }
    }

    /// <summary>
    /// Moves a mapping to a new sheet file name. Example: with sheet part POWER, old path
    /// Power.SchDoc and new path Supply.SchDoc, the ID is re-keyed under SUPPLY with the same shape
    /// part. If the new handle already exists, the old entry is still removed.
    /// </summary>
    public void UpdateSchHandleOfSheetUniqueIdMappingIfExists(
        string uniqueIdMapping, string sheetOldFilePath, string sheetNewFilePath)
    {
        lock (syncObject)
        {
            // String.Equals here is ordinal and case-sensitive, so the decoded sheet part must
            // already be upper case to match.
            if (TryGetSchHandleByUniqueIdMappingInternal(uniqueIdMapping, out var oldSchHandle)
                && SchDataUtils.DecodeHandle(oldSchHandle, out var sheetNamePart, out var shapeIdPart)
                && sheetNamePart.Equals(
                    Base.Utils.PathHelper.GetFileNameWithoutExtension(sheetOldFilePath).ToUpperInvariant()))
            {
                uniqueIdsMappings.Remove(oldSchHandle);

                var newSchHandle = SchDataUtils.EncodeHandle(
                    Base.Utils.PathHelper.GetFileNameWithoutExtension(sheetNewFilePath).ToUpperInvariant(), shapeIdPart);

                if (!uniqueIdsMappings.ContainsKey(newSchHandle))
                {
                    uniqueIdsMappings.Add(newSchHandle, uniqueIdMapping);
                }
            }
        }
    }

    /// <summary>
    /// Linear scan over every mapping that returns the first handle whose value matches, or an
    /// empty string with false.
    /// </summary>
    private bool TryGetSchHandleByUniqueIdMappingInternal(string uniqueIdMapping, out string schHandle)
    {
        foreach (var mapping in uniqueIdsMappings)
        {
            if (mapping.Value.Equals(uniqueIdMapping))
            {
                schHandle = mapping.Key;
                return true;
            }
        }

        schHandle = string.Empty;
        return false;
    }

    /// <summary>
    /// Runs the action under the shared lock so that several calls act as one step. The action may
    /// call this instance's public methods because the lock is reentrant.
    /// </summary>
    public void LockAndExecute(Action action)
    {
        lock (syncObject)
        {
            action.Invoke();
        }
    }

    private void ExcludeUniqueIdInternal(string uniqueId)
    {
        if (allowExcludingUniqueIds)
        {
            usedUniqueIds.Remove(uniqueId);
        }
    }

    private void ExcludeUnmanagedUniqueIdInternal(string uniqueId, ISchDataObject dataObject)
    {
        if (allowExcludingUniqueIds)
        {
            usedUnmanagedUniqueIds.Remove(uniqueId, dataObject);
        }
    }

    /// <summary>
    /// Draws new IDs until one is in no pool; the recursion deepens only with consecutive
    /// collisions.
    /// </summary>
    private string GenerateUniqueIdInternal()
    {
        var uniqueId = SchDataUtils.GenerateNewUniqueId();

        if (ContainsUniqueId(uniqueId))
        {
            return GenerateUniqueIdInternal();
        }

        return uniqueId;
    }

    private string GenerateAndAddUniqueIdInternal()
    {
        var uniqueId = GenerateUniqueIdInternal();
        AddUniqueId(uniqueId);

        return uniqueId;
    }

    /// <summary>
    /// Empty IDs are rejected here and in both other add helpers. Adding an ID already in the set
    /// leaves it unchanged.
    /// </summary>
    private void AddUniqueId(string uniqueId)
    {
        if (uniqueId.Length == 0)
            throw new ArgumentException($"It's impossible to add UniqueID with an empty value.");

        usedUniqueIds.Add(uniqueId);
    }

    private void AddUnmanagedUniqueIdInternal(string uniqueId, ISchDataObject dataObject)
    {
        if (uniqueId.Length == 0)
            throw new ArgumentException($"It's impossible to add UniqueID with an empty value.");

        if (!usedUnmanagedUniqueIds.ContainsValue(uniqueId, dataObject))
        {
            usedUnmanagedUniqueIds.Add(uniqueId, dataObject);
        }
    }

    private void AddNonSchematicDocUniqueId(string uniqueId)
    {
        if (uniqueId.Length == 0)
            throw new ArgumentException($"It's impossible to add UniqueID with an empty value.");

        usedNonSchematicDocsUniqueIds.Add(uniqueId);
    }

    /// <summary>
    /// Mappings are not consulted, only the three pools.
    /// </summary>
    private bool ContainsUniqueId(string uniqueId)
    {
        return
            usedUniqueIds.Contains(uniqueId)
            || usedUnmanagedUniqueIds.Contains(uniqueId)
            || usedNonSchematicDocsUniqueIds.Contains(uniqueId);
    }

    public IUniqueIdGenerator SchematicScopeGenerator => this;
    public IUniqueIdGenerator ProjectScopeGenerator => this;

    private readonly object syncObject = new();
    private readonly Dictionary<string, string> uniqueIdsMappings;

    private readonly HashSet<string> usedUniqueIds = new();
    private readonly MultiMapFast<string, ISchDataObject> usedUnmanagedUniqueIds = new();

    private readonly HashSet<string> usedNonSchematicDocsUniqueIds = new();

    private volatile bool allowExcludingUniqueIds = true;
}
