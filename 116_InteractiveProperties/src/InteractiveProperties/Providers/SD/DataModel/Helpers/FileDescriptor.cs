/*
 * Describes one template file and can only be built through three factories. A server descriptor
 * records the vault HRID and item revision GUID but no file name until SetFileName fills it in. A
 * local descriptor records the template's full file name. A stub is built from a bare path, takes
 * its display name from the file name without extension, and is flagged IsStub.
 */
using Melnotro.Controls.Wpf;
using RT_Workspace;

namespace InteractiveProperties.Providers.SD.DataModel.Helpers;

public class FileDescriptor : ITemplateLocationContainer
{
    /// <summary>
    /// Location name used by local and stub descriptors.
    /// </summary>
    private const string Local = "Local";

    public string? DisplayName { get; private set; }

    public string? FileName { get; private set; }

    public string? RevisionGUID { get; private set; }

    public string? LocationName { get; private set; }

    public TemplateLocation Location { get; private set; }

    public bool IsStub { get; private set; }

    private FileDescriptor()
    {
    }

    public static FileDescriptor CreateServer(ITemplateInfo templateInfo, string vaultHRID) => new FileDescriptor
    {
        Location = TemplateLocation.Server,
        LocationName = vaultHRID,
        DisplayName = templateInfo.DisplayName(),
        RevisionGUID = templateInfo.ItemRevisionGUID()
    };

    public static FileDescriptor CreateLocal(ITemplateInfo templateInfo) => new FileDescriptor
    {
        Location = TemplateLocation.Local,
        LocationName = Local,
        DisplayName = templateInfo.DisplayName(),
        FileName = templateInfo.FullFileName()
    };

    public static FileDescriptor CreateStub(string filePath) => new FileDescriptor
    {
        Location = TemplateLocation.Local,
        LocationName = Local,
        DisplayName = System.IO.Path.GetFileNameWithoutExtension(filePath),
        FileName = filePath,
        IsStub = true
    };

    public void SetFileName(string fileName) => FileName = fileName;

    /// <summary>
    /// Returns null for a server descriptor whose file has not been set yet.
    /// </summary>
    public override string? ToString() => FileName;
}
