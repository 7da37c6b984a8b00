/*
 * Immutable set of a project's schematics, indexed by id and by case-insensitive name. Add, Remove
 * and Rename copy both dictionaries through State, change the copy and return a new collection,
 * leaving the current instance's maps unchanged. Ids are unique, but names may repeat. The name
 * index points at one schematic per name and logs a warning for later duplicates. When that
 * schematic is removed, the name passes to another schematic with the same name if one remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.Layer2Base.Design;
using JetBrains.Annotations;
using NLog;

namespace Melnotro.Sch.Core.Design.Project;

[PublicAPI]
public class SchematicsCollection : ISchematicsCollection, IProjectDocumentsRelation
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly IReadOnlyDictionary<Layer2Id, SchematicData> schematics;
    /// <summary>
    /// Maps each name to an id using ordinal, case-insensitive comparison, and holds only the first
    /// schematic added under each name.
    /// </summary>
    private readonly IReadOnlyDictionary<string, Layer2Id> schematicNameToId;

    public IEnumerable<Layer2Id> Ids => schematics.Keys;
    public IEnumerable<SchematicData> Values => schematics.Values;

    public SchematicsCollection()
    {
        schematics = new Dictionary<Layer2Id, SchematicData>();
        schematicNameToId = new Dictionary<string, Layer2Id>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Duplicate ids in the input make Dictionary.Add throw ArgumentException.
    /// </summary>
    public SchematicsCollection(IEnumerable<SchematicData> initSchematics)
    {
        var intSchematics = new Dictionary<Layer2Id, SchematicData>();
        var intSchematicNameToId = new Dictionary<string, Layer2Id>(StringComparer.OrdinalIgnoreCase);
        foreach (var schematic in initSchematics)
        {
            AddInternal(intSchematics, intSchematicNameToId, schematic);
        }

        schematics = intSchematics;
        schematicNameToId = intSchematicNameToId;
    }

    /// <summary>
    /// Takes the dictionaries cloned by State and uses them directly, without copying them again.
    /// </summary>
    private SchematicsCollection(
        (
            Dictionary<Layer2Id, SchematicData> schematics,
            Dictionary<string, Layer2Id> schematicNameToId
        ) schematics)
    {
        this.schematics = schematics.schematics;
        schematicNameToId = schematics.schematicNameToId;
    }

    [CanBeNull]
    public SchematicData Get(Layer2Id schematicId)
    {
        // Returns null when the id is absent, because TryGetValue leaves the default value.
        schematics.TryGetValue(schematicId, out var schematic);
        return schematic;
    }

    /// <summary>
    /// Unknown names resolve to Layer2Id.Empty, and the result is null unless some schematic has
    /// that id.
    /// </summary>
    [CanBeNull]
    public SchematicData Get(string schematicName) => Get(GetId(schematicName));

    public Layer2Id GetId(string schematicName)
    {
        if (schematicNameToId.TryGetValue(schematicName, out var id))
        {
            return id;
        }

        return Layer2Id.Empty;
    }

    private static void AddInternal(
        Dictionary<Layer2Id, SchematicData> intSchematics,
        Dictionary<string, Layer2Id> intSchematicNameToId,
        SchematicData schematic
    )
    {
        // Add throws on a duplicate id before the name index is touched.
        intSchematics.Add(schematic.Id, schematic);
        // The first schematic with a given name keeps the name slot; later ones are only logged.
        if (intSchematicNameToId.ContainsKey(schematic.GetName()))
        {
            Logger.Warn("Project {0} contains several schematics named {1}",
                schematic.GetProject().ProjectFilePath, schematic.GetName());
        }
        else
        {
            intSchematicNameToId.Add(schematic.GetName(), schematic.Id);
        }
    }

    public SchematicsCollection Add(SchematicData schematic)
    {
        var clone = State();
        AddInternal(clone.schematics, clone.schematicNameToId, schematic);
        return new SchematicsCollection(clone);
    }

    private static void RemoveInternal(
        Dictionary<Layer2Id, SchematicData> intSchematics,
        Dictionary<string, Layer2Id> intSchematicNameToId,
        SchematicData schematic
    )
    {
        intSchematics.Remove(schematic.Id);
        var schematicName = schematic.GetName();
        // The name slot is cleared only when it points at this schematic. Otherwise another
        // schematic owns the name and the slot stays.
        if (intSchematicNameToId.TryGetValue(schematicName, out var schematicId)
            && schematicId.Equals(schematic.Id))
        {
            intSchematicNameToId.Remove(schematicName);
            // Example: A and B are both named Main and A holds the slot. Removing A hands Main to
            // B, the first match FirstOrDefault finds among the remaining values.
            var newSchematic = intSchematics.Values.FirstOrDefault(sch =>
                sch.GetName().Equals(schematicName, StringComparison.OrdinalIgnoreCase));
            if (newSchematic != null)
            {
                intSchematicNameToId[schematicName] = newSchematic.Id;
            }
        }
    }

    /// <summary>
    /// The removed flag reports whether the id was present. On a miss, the same instance is
    /// returned without copying.
    /// </summary>
    public SchematicsCollection Remove(Layer2Id schematicId, out bool removed)
    {
        if (schematics.TryGetValue(schematicId, out var schematic))
        {
            removed = true;
            var clone = State();
            RemoveInternal(clone.schematics, clone.schematicNameToId, schematic);
            return new SchematicsCollection(clone);
        }

        removed = false;
        return this;
    }

    /// <summary>
    /// Rename removes the schematic, changes its path and re-adds it, so the name key follows
    /// whatever GetName returns after the new path is set. The path is set on the SchematicData
    /// object itself, which the earlier collection also holds. An unknown id returns this instance.
    /// </summary>
    public SchematicsCollection Rename(Layer2Id schematicId, string newSchematicPath)
    {
        var schematic = Get(schematicId);
        if (schematic == null)
        {
            return this;
        }

        var clone = State();
        RemoveInternal(clone.schematics, clone.schematicNameToId, schematic);
        schematic.SetFilePath(newSchematicPath);
        AddInternal(clone.schematics, clone.schematicNameToId, schematic);
        return new SchematicsCollection(clone);
    }
    #region IProjectDocumentsRelation

    public bool Contains(Layer2Id schematicId) => schematics.ContainsKey(schematicId);

    public bool TryGet(Layer2Id schematicId, out SchematicData schematic)
    {
        schematic = Get(schematicId);
        return schematic != null;
    }

    public bool Contains(string schematicName) => schematicNameToId.ContainsKey(schematicName);

    /// <summary>
    /// Looks up by the file name without its extension, then requires the stored full path to match
    /// ignoring case. Only the schematic holding that name's slot is compared.
    /// </summary>
    public bool ContainsByPath(string schematicPath)
    {
        var schematic = Get(PathHelper.GetFileNameWithoutExtension(schematicPath));
        return schematic != null && schematic.GetFilePath().Equals(schematicPath, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// An unknown name is detected by the Empty id that GetId returns.
    /// </summary>
    public bool TryGetId(string schematicName, out Layer2Id schematicId)
    {
        schematicId = GetId(schematicName);
        return !schematicId.Equals(Layer2Id.Empty);
    }

    public IEnumerable<string> GetFilesPaths()
    {
        return schematics.Values.Select(sch => sch.GetFilePath());
    }

    /// <summary>
    /// Copies both dictionaries and keeps the case-insensitive comparer for names, so changes to
    /// the copies never touch this instance's maps.
    /// </summary>
    private (Dictionary<Layer2Id, SchematicData> schematics,
        Dictionary<string, Layer2Id> schematicNameToId) State() => (schematics.ToDictionary(pair => pair.Key, pair => pair.Value),
        schematicNameToId.ToDictionary(pair => pair.Key, pair => pair.Value, StringComparer.OrdinalIgnoreCase));

    #endregion
}
