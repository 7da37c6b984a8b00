/*
 * Lazily lists the unique ids of project documents whose path the helper does not recognise as a
 * schematic, in GetAll order; documents with an empty unique id are skipped.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Data.Project.Interfaces;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Extensions
{
    public static class DocumentsOptionsExtensions
    {
        public static IEnumerable<string> GetNonSchematicDocsUniqueIds(this IDocumentsOptions documentsOptions)
        {
            foreach (var document in documentsOptions.GetAll())
            {
                if (document.DocumentUniqueId.Length == 0)
                {
                    continue;
                }

                if (!FileExtensionsHelper.IsSchematicDocument(document.DocumentFullPath))
                {
                    yield return document.DocumentUniqueId;
                }
            }
        }
    }
}
