using System;

namespace ExportProject.Utils;

public static class IdUtils
{
    /// <summary>
    /// A new id for an exported object, unique across exports.
    /// </summary>
    public static string GenerateId()
    {
        return Guid.NewGuid().ToString("N");
    }
}
