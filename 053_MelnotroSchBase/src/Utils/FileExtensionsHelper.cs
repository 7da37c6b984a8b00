using System;

namespace Melnotro.Sch.Base.Utils;

public static class FileExtensionsHelper
{
    private const string SchematicDocumentExtension = ".SchDoc";

    public static bool IsSchematicDocument(string filePath)
    {
        return string.Equals(PathHelper.GetExtension(filePath), SchematicDocumentExtension, StringComparison.OrdinalIgnoreCase);
    }
}
