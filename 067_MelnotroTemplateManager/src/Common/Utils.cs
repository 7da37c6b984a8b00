/*
 * Static helpers for template management. They map a content-type GUID to a template kind and a
 * kind to its file extensions, parse vault item links, and test names, directory paths and
 * revisions. The two lookup tables are built once from Consts, so a new template kind needs its
 * GUID and extensions added both there and in these tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Melnotro.TemplateManager.Common
{
    public static class Utils
    {
        /// <summary>
        /// Keys compare case-insensitively, so GUID text matches regardless of letter case.
        /// </summary>
        private static readonly Dictionary<string, RT_Workspace.TTemplateKind> KindsByContentType =
            new Dictionary<string, RT_Workspace.TTemplateKind>(StringComparer.OrdinalIgnoreCase)
            {
                { Consts.ContentTypeGuidProject, RT_Workspace.TTemplateKind.TD_Project },
                { Consts.ContentTypeGuidSchematic, RT_Workspace.TTemplateKind.TD_Schematic },
                { Consts.ContentTypeGuidOutputJob, RT_Workspace.TTemplateKind.TD_OutputJob },
                { Consts.ContentTypeGuidBOM, RT_Workspace.TTemplateKind.TD_BOM },
                { Consts.ContentTypeGuidDraftsmanSheet, RT_Workspace.TTemplateKind.TD_DraftsmanSheet },
                { Consts.ContentTypeGuidDraftsmanDocument, RT_Workspace.TTemplateKind.TD_DraftsmanDocument },
                { Consts.ContentTypeGuidLayerStack, RT_Workspace.TTemplateKind.TD_LayerStack },
                { Consts.ContentTypeGuidFootprint, RT_Workspace.TTemplateKind.TD_Footprint }
            };

        private static readonly Dictionary<RT_Workspace.TTemplateKind, string[]> ExtensionsByKind =
            new Dictionary<RT_Workspace.TTemplateKind, string[]>
            {
                { RT_Workspace.TTemplateKind.TD_Project, Consts.FileTemplateExtensionsProject },
                { RT_Workspace.TTemplateKind.TD_Schematic, Consts.FileTemplateExtensionsSchematic },
                { RT_Workspace.TTemplateKind.TD_OutputJob, Consts.FileTemplateExtensionsOutputJob },
                { RT_Workspace.TTemplateKind.TD_BOM, Consts.FileTemplateExtensionsBOM },
                { RT_Workspace.TTemplateKind.TD_DraftsmanSheet, Consts.FileTemplateExtensionsDraftsmanSheet },
                { RT_Workspace.TTemplateKind.TD_DraftsmanDocument, Consts.FileTemplateExtensionsDraftsmanDocument },
                { RT_Workspace.TTemplateKind.TD_LayerStack, Consts.FileTemplateExtensionsLayerStack },
                { RT_Workspace.TTemplateKind.TD_Footprint, Consts.FileTemplateExtensionsFootprint }
            };

        /// <summary>
        /// Ordinal, case-insensitive comparison. Two nulls are equal; a null and a non-null are
        /// not.
        /// </summary>
        public static bool IsSameText(string first, string second) => string.Equals(first, second, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Null or empty is rejected without touching the file system. Otherwise Directory.Exists
        /// decides, and it returns false for a path to a file.
        /// </summary>
        public static bool IsValidDirectoryPath(string path) => !string.IsNullOrEmpty(path) && Directory.Exists(path);

        public static RT_Workspace.TTemplateKind GetTemplateKindByContentTypeGuid(string contentTypeGuid)
        {
            RT_Workspace.TTemplateKind kind;
            // A null or unknown GUID falls back to TD_Project, so the result alone does not show
            // whether the GUID was recognised.
            return contentTypeGuid != null && KindsByContentType.TryGetValue(contentTypeGuid, out kind) ? kind : RT_Workspace.TTemplateKind.TD_Project;
        }

        /// <summary>
        /// The template file extensions of a kind, e.g. ".SchDot"; without the dot ("SchDot") when asked.
        /// </summary>
        public static string[] GetTemplateFileExtensions(RT_Workspace.TTemplateKind kind, bool withoutDot)
        {
            string[] extensions;
            // A kind missing from the table gets a fresh empty array, never null.
            if (!ExtensionsByKind.TryGetValue(kind, out extensions))
                return new string[0];
            // For example, ".SchDot" becomes "SchDot". Without the flag, the table's own array is
            // returned.
            return withoutDot ? extensions.Select(i => i.TrimStart('.')).ToArray() : extensions;
        }

        /// <summary>
        /// A vault item link carries the vault and item GUIDs as query parameters, e.g.
        /// "dxp://VaultExplorer:Navigate_URL?VaultGUID=..&amp;ItemGUID=..". A plain file path is no link.
        /// </summary>
        public static bool TryToParseVaultItemLink(string link, out string vaultGuid, out string itemGuid)
        {
            vaultGuid = null;
            itemGuid = null;
            // A null link gives -1 through the null-conditional and coalesce operators, so both a
            // null link and a string without "?" return false.
            var query = link?.IndexOf('?') ?? -1;
            if (query < 0)
                return false;

            // Each pair is split on the first "=" only, so a value containing "=" stays whole.
            // Double quotes at either end of a pair are trimmed, and pieces without "=" are
            // skipped. For example, "VaultGUID=a&ItemGUID=b" yields a and b.
            foreach (var pair in link.Substring(query + 1).Split('&').Select(i => i.Trim('"').Split(new[] { '=' }, 2)).Where(i => i.Length == 2))
            {
                // Names match case-insensitively, and a repeated name keeps its last value.
                if (IsSameText(pair[0], "VaultGUID"))
                    vaultGuid = pair[1];
                else if (IsSameText(pair[0], "ItemGUID"))
                    itemGuid = pair[1];
            }

            // Both GUIDs must be present and non-empty. If not, the method returns false, even
            // though it may already have set one of the out values.
            return !string.IsNullOrEmpty(vaultGuid) && !string.IsNullOrEmpty(itemGuid);
        }

        /// <summary>
        /// A revision can be used as a template once it is released: a planned revision has no data yet.
        /// </summary>
        public static bool IsApplicableRevision(Rt_EDMS.IEDMS_Vault vault, Rt_EDMS.IULB_ItemRevision itemRevision) =>
            vault != null && itemRevision != null && !vault.IsItemRevisionPlanned(itemRevision);
    }
}
