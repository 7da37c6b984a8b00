using System.Collections.Generic;

namespace ExportProject.Sch.WorkspaceManager;

/// <summary>
/// The compiled project's view of a sheet's components, by the components' unique ids.
/// </summary>
public interface IUnifiedDataModel
{
    string PhysicalDesignator(string componentUniqueId);

    IEnumerable<KeyValuePair<string, string>> Parameters(string componentUniqueId);
}
