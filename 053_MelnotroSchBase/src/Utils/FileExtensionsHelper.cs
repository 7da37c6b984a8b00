/*
 * Extension methods that sort a file path into schematic, library, project and harness kinds by
 * its extension alone. Each method asks PathHelper.GetExtension for the extension and compares it
 * to one or two fixed constants, ignoring case. ChangeToHarnessFilePath builds the path of the
 * harness file that sits next to a sheet.
 */
using System;

namespace Melnotro.Sch.Base.Utils;

public static class FileExtensionsHelper
{
    /// <summary>
    /// Every constant includes the leading dot, so matching relies on PathHelper.GetExtension
    /// returning the dot as well.
    /// </summary>
    private const string SchematicDocumentExtension = ".SchDoc";
    private const string HarnessFileExtension = ".Harness";
    private const string DbLibraryExtension = ".DbLib";
    private const string SvnDbLibraryExtension = ".SVNDbLib";
    private const string SchLibraryExtension = ".SchLib";
    private const string IntegratedLibraryExtension = ".IntLib";
    private const string HarnessProjectExtension = ".PrjHar";
    private const string PcbProjectExtension = ".PrjPcb";
    private const string HarnessWiringDiagramExtension = ".WirDoc";
    private const string HarnessLayoutDrawingExtension = ".LdrDoc";

    public static bool IsSchematicDocument(this string filePath)
    {
        // The compare is ordinal and ignores case: "Sheet1.SCHDOC" counts as a schematic document.
        return string.Equals(PathHelper.GetExtension(filePath), SchematicDocumentExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A database library, plain or under version control: "Parts.DbLib", "Parts.SVNDbLib".
    /// </summary>
    public static bool IsDbLibraryFile(this string filePath)
    {
        var extension = PathHelper.GetExtension(filePath);
        return string.Equals(extension, DbLibraryExtension, StringComparison.OrdinalIgnoreCase)
            || string.Equals(extension, SvnDbLibraryExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Only the source library matches; an integrated library is told apart by IsIntegratedLibrary.
    /// </summary>
    public static bool IsSchLibraryFile(this string filePath)
    {
        return string.Equals(PathHelper.GetExtension(filePath), SchLibraryExtension, StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsIntegratedLibrary(this string filePath)
    {
        return string.Equals(PathHelper.GetExtension(filePath), IntegratedLibraryExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// PCB and harness projects use different extensions, so a path is never both.
    /// </summary>
    public static bool IsPcbProjectFile(this string filePath)
    {
        return string.Equals(PathHelper.GetExtension(filePath), PcbProjectExtension, StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsHarnessProjectFile(this string filePath)
    {
        return string.Equals(PathHelper.GetExtension(filePath), HarnessProjectExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A harness wiring diagram or layout drawing: "Cable.WirDoc", "Cable.LdrDoc".
    /// </summary>
    public static bool IsHarnessDocument(this string filePath)
    {
        var extension = PathHelper.GetExtension(filePath);
        return string.Equals(extension, HarnessWiringDiagramExtension, StringComparison.OrdinalIgnoreCase)
            || string.Equals(extension, HarnessLayoutDrawingExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The ".Harness" file is separate from harness documents: IsHarnessDocument is false for it,
    /// and this method is false for wiring diagrams and layout drawings.
    /// </summary>
    public static bool IsHarnessFile(this string filePath)
    {
        return string.Equals(PathHelper.GetExtension(filePath), HarnessFileExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The harness file that belongs to a sheet lies beside it: "Power.SchDoc" gives "Power.Harness".
    /// </summary>
    public static string ChangeToHarnessFilePath(this string filePath)
    {
        // Null or empty input gives an empty string; Path.ChangeExtension replaces only the last
        // extension ("A.v2.SchDoc" gives "A.v2.Harness") and adds one to a path that has none.
        return string.IsNullOrEmpty(filePath) ? string.Empty : System.IO.Path.ChangeExtension(filePath, HarnessFileExtension);
    }
}
