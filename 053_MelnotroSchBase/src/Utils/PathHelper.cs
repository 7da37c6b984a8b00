/*
 * Offers path helpers that work on strings alone, scanning for the platform's separator and volume
 * characters without touching the file system, plus a fixed name for the project that holds
 * documents without a project path. Missing parts come back as null or an empty string rather than
 * an exception, and GetDirectoryName swallows any exception from the framework call.
 */
using System;
using System.IO;
using System.Linq;

namespace Melnotro.Sch.Base.Utils;

public static class PathHelper
{
    /// <summary>
    /// Returned by ManageProjectPath for an empty path and matched exactly by
    /// IsFreeDocumentsProject; the public constant exposes the same text.
    /// </summary>
    private const string FreeDocumentProject = "Free Documents";
    public const string FreeDocumentsProject = FreeDocumentProject;

    public static string GetMelnotroFolderPath()
    {
        // Builds the shared public Documents folder plus "Melnotro". The folder is not created
        // here.
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Melnotro");
    }

    /// <summary>
    /// Scans back from the end: file.txt gives .txt with its dot, while file. gives an empty
    /// string, as does a dot found only before the last separator, as in dir.v\name.
    /// </summary>
    public static string GetExtension(string? path)
    {
        if (path == null)
            return null!;

        var length = path.Length;
        for (var i = length; --i >= 0;)
        {
            var ch = path[i];
            if (ch == '.')
            {
                if (i != length - 1)
                    return path.Substring(i, length - i);

                return string.Empty;
            }

            if (ch == Path.DirectorySeparatorChar || ch == Path.AltDirectorySeparatorChar || ch == Path.VolumeSeparatorChar)
                break;
        }

        return string.Empty;
    }

    /// <summary>
    /// Any exception, for example from an illegal path, turns into an empty string, as does a root
    /// such as C:\ that has no parent.
    /// </summary>
    public static string GetDirectoryName(string path)
    {
        try
        {
            return Path.GetDirectoryName(path) ?? string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Walks up from the parent of directory while it is at least as long as baseDirectory,
    /// comparing case-insensitively. C:\a\b\c under C:\a is true; C:\ab is false even though it
    /// starts with C:\a, and a directory is never a subdirectory of itself.
    /// </summary>
    public static bool IsSubdirectoryOfAnother(string? directory, string? baseDirectory)
    {
        if (directory != null && baseDirectory != null && directory.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
        {
            var parent = GetDirectoryName(directory);
            while (parent.Length != 0 && parent.Length >= baseDirectory.Length)
            {
                if (parent.Equals(baseDirectory, StringComparison.OrdinalIgnoreCase))
                    return true;

                parent = GetDirectoryName(parent);
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the text after the last separator or volume colon, so C:name gives name; a path with
    /// neither comes back whole, and null stays null.
    /// </summary>
    public static string GetFileName(string? path)
    {
        if (path != null)
        {
            var length = path.Length;
            for (var i = length; --i >= 0;)
            {
                var c = path[i];
                if (c == Path.DirectorySeparatorChar || c == Path.AltDirectorySeparatorChar || c == Path.VolumeSeparatorChar)
                    return path.Substring(i + 1, length - i - 1);
            }
        }

        return path!;
    }

    /// <summary>
    /// Cuts at the last dot of the file name only, so archive.tar.gz gives archive.tar and .config
    /// gives an empty string.
    /// </summary>
    public static string GetFileNameWithoutExtension(string? path)
    {
        path = GetFileName(path);
        if (path != null)
        {
            var lastPoint = path.LastIndexOf('.');
            if (lastPoint == -1)
                return path;

            return path.Substring(0, lastPoint);
        }

        return null!;
    }

    /// <summary>
    /// Rooted means a leading separator or a volume colon at index 1, so \dir and C:dir count while
    /// dir\file does not.
    /// </summary>
    public static bool IsPathRooted(string? path)
    {
        if (path != null)
        {
            var length = path.Length;
            if (length >= 1 && (path[0] == Path.DirectorySeparatorChar || path[0] == Path.AltDirectorySeparatorChar) || length >= 2 && path[1] == Path.VolumeSeparatorChar)
                return true;
        }

        return false;
    }

    /// <summary>
    /// True for two leading primary separators, as in \\server\share; forward slashes do not count.
    /// </summary>
    public static bool IsUNCPath(string? path)
    {
        return path?.Length >= 2 && path[0] == Path.DirectorySeparatorChar && path[1] == Path.DirectorySeparatorChar;
    }

    /// <summary>
    /// Strips one leading separator unless the path is UNC, or else a leading .\; other paths and
    /// null come back unchanged.
    /// </summary>
    public static string GetRelativePathWithoutCurrentDictionaryIndicator(string path)
    {
        var result = path;
        if (path != null)
        {
            if (path.StartsWith(Path.DirectorySeparatorChar.ToString()) && !IsUNCPath(path))
            {
                result = path.Substring(1);
            }
            else if (path.StartsWith($".{Path.DirectorySeparatorChar}"))
            {
                result = path.Substring(2);
            }
        }

        return result;
    }

    /// <summary>
    /// Joins with a backslash when path1 does not already end in a separator or colon: a and b give
    /// a\b, while C: and b give C:b. An empty path2 returns path1, and an empty path1 or a rooted
    /// path2 returns path2.
    /// </summary>
    public static string CombineNoChecks(string path1, string path2)
    {
        if (path2.Length == 0)
            return path1;

        if (path1.Length == 0 || IsPathRooted(path2))
            return path2;

        var lastChar = path1[path1.Length - 1];
        if (lastChar != Path.DirectorySeparatorChar && lastChar != Path.AltDirectorySeparatorChar && lastChar != Path.VolumeSeparatorChar)
            return path1 + "\\" + path2;

        return path1 + path2;
    }

    /// <summary>
    /// Adds a trailing backslash only when missing; null and empty come back unchanged, and a path
    /// ending in a forward slash still gets one.
    /// </summary>
    public static string AddPathSeparator(string path)
    {
        return string.IsNullOrEmpty(path) || path.Last() == '\\' ? path : path + "\\";
    }

    public static string ManageProjectPath(string documentPath)
    {
        if (!string.IsNullOrEmpty(documentPath))
            return documentPath;

        return FreeDocumentProject;
    }

    /// <summary>
    /// Ordinal, case-sensitive comparison; a null receiver throws.
    /// </summary>
    public static bool IsFreeDocumentsProject(this string projectPath)
    {
        return projectPath.Equals(FreeDocumentProject);
    }
}
