using System;

namespace Melnotro.Sch.Base.Utils;

public static class FileExtensionsHelper
{
    private const string SchematicDocumentExtension = ".SchDoc";
    private const string HarnessFileExtension = ".Harness";
    private const string DbLibraryExtension = ".DbLib";
    private const string SvnDbLibraryExtension = ".SVNDbLib";

    public static bool IsSchematicDocument(this string filePath)
    {
        return string.Equals(PathHelper.GetExtension(filePath), SchematicDocumentExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A database library, plain or under version control: "Parts.DbLib", "Parts.SVNDbLib".
    /// </summary>
    public static bool IsDbLibraryFile(string filePath)
    {
        var extension = PathHelper.GetExtension(filePath);
        return string.Equals(extension, DbLibraryExtension, StringComparison.OrdinalIgnoreCase)
            || string.Equals(extension, SvnDbLibraryExtension, StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsHarnessFile(this string filePath)
    {
        return string.Equals(PathHelper.GetExtension(filePath), HarnessFileExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The harness file that belongs to a sheet lies beside it: "Power.SchDoc" gives "Power.Harness".
    /// </summary>
    public static string ChangeToHarnessFilePath(this string filePath)
    {
        return string.IsNullOrEmpty(filePath) ? string.Empty : System.IO.Path.ChangeExtension(filePath, HarnessFileExtension);
    }
}
