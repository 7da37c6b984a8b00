/*
 * Indexes a document's compiled components by unique id at construction. It then answers lookups
 * of a component's physical designator and its parameter name/value pairs.
 */
using System.Collections.Generic;
using System.Linq;

namespace ExportProject.Sch.WorkspaceManager;

/// <summary>
/// The compiled components of one logical document.
/// </summary>
public class DocumentDataModel : IUnifiedDataModel
{
    private readonly Dictionary<string, IComponent> components = new Dictionary<string, IComponent>();

    public DocumentDataModel(IDocument document)
    {
        for (int i = 0; i < document.DM_ComponentCount(); i++)
        {
            IComponent component = document.DM_Components(i);
            // This is an indexer assignment, so when two components share a unique id the later
            // one replaces the earlier.
            components[component.DM_UniqueId()] = component;
        }
    }

    public string PhysicalDesignator(string componentUniqueId)
    {
        // A null id is looked up as the empty string, so the lookup never throws; an unknown id
        // gives null.
        return components.TryGetValue(componentUniqueId ?? string.Empty, out var component) ? component.DM_PhysicalDesignator() : null;
    }

    public IEnumerable<KeyValuePair<string, string>> Parameters(string componentUniqueId)
    {
        if (!components.TryGetValue(componentUniqueId ?? string.Empty, out var component))
        {
            return Enumerable.Empty<KeyValuePair<string, string>>();
        }
        // The sequence is deferred: parameters are read from the component each time the result is
        // enumerated. An unknown id gives an empty sequence.
        return Enumerable.Range(0, component.DM_ParameterCount())
            .Select(i => component.DM_Parameters(i))
            .Select(p => new KeyValuePair<string, string>(p.DM_Name(), p.DM_Value()));
    }
}
