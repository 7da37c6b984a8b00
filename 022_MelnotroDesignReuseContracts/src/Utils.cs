/*
 * Static helpers between the reuse contracts and the host workspace. They map SchDoc and PcbDoc
 * file extensions to two content-type GUIDs, and map those GUIDs back to TSnippetKind values.
 * Others read the focused document, look up the logged-in server manager and vault, and check
 * feature flags. ReleaseSnippet and CreateReuseBlock build a parameter string and send it as a
 * command to the workspace manager module.
 */
using System;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Rt_EDMS;
using RT_ClientServerInterface;
using DXP;

namespace Melnotro.DesignReuse.Contracts
{
    public static class Utils
    {
        /// <summary>
        /// Cap in UTF-16 characters, applied before Base64 encoding.
        /// </summary>
        private const int MaxServerSnippetDescriptionLength = 255;
        
        public static string GetFocusedDocumentTypeString()
        {
            IDXPDocument document = GlobalVars.DXPWorkSpace.DM_FocusedDocument();
            if (document == null)
            {
                return null;
            }

            // "SCH" is renamed to "Schematic"; any other kind string is returned as reported.
            string focusedDocumentType = document.DM_DocumentKind();
            if (focusedDocumentType == "SCH")
            {
                return "Schematic";
            }
            
            return focusedDocumentType;
        }

        public static string GetFormCaption(string snippetFileName)
        {
            // "x.SchDoc" gives ".SchDoc", which is stripped to "SchDoc". The ?. covers a null
            // name. A name with no extension gives an empty string that matches neither case, so
            // the caption is empty.
            string extension = System.IO.Path.GetExtension(snippetFileName)?.Replace(".", "");
            if (IsSameText(extension, "SchDoc"))
            {
                return "New Schematic Snippet";
            }
            if (IsSameText(extension, "PcbDoc"))
            {
                return "New PCB Snippet";
            }

            return string.Empty;
        }

        /// <summary>
        /// string.Equals accepts nulls, so null matches only null, and "PCBDOC" matches "PcbDoc".
        /// </summary>
        public static bool IsSameText(this string value1, string value2)
        {
            return string.Equals(value1, value2, StringComparison.OrdinalIgnoreCase);
        }

        public static IEDMS_DXPServerManager GetLoggedinDXPServerManager()
        {
            IEDMS_DXPServerManager dxpServerManager = EDP.Utils.GetDXPServerManager();
            // An empty session ID counts as not logged in, so null comes back both with no manager
            // and with no session.
            if (dxpServerManager == null || string.IsNullOrEmpty(dxpServerManager.GetSessionID()))
            {
                return null;
            }
            return dxpServerManager;
        }

        public static IEDMS_Vault GetLoggedinVault()
        {
            return GetLoggedinDXPServerManager()?.GetEnterpriseVault();
        }
        
        public static string GetSnippetContentTypeGuid(string dataFullFileName)
        {
            // Same extension stripping as GetFormCaption; these GUIDs are the ones
            // GetSnippetKindByGuid and IsSnippet test.
            string extension = System.IO.Path.GetExtension(dataFullFileName)?.Replace(".", "");
            if (IsSameText(extension, "SchDoc"))
            {
                return "CC117CB3-AF0B-42E0-B518-02199C8E4578";
            }
            if (IsSameText(extension, "PcbDoc"))
            {
                return "4C32A6FB-76E4-4546-9F6E-F7C2A6A7B4A2";
            }

            // Any other extension, including none, throws rather than returning null.
            throw new Exception("Unknown file extension");
        }
        
        public static string GetFocusedDocumentSnippetContentTypeGuid()
        {
            IDXPDocument document = GlobalVars.DXPWorkSpace.DM_FocusedDocument();
            if (document == null)
            {
                return null;
            }

            // Returns null only when nothing is focused; a focused document that is not SchDoc or
            // PcbDoc makes the lookup throw.
            string focusedDocumentPath = document.DM_FullPath();
            return GetSnippetContentTypeGuid(focusedDocumentPath);
        }

        public static string Base64Encode(string text)
        {
            // UTF-8 bytes, then Base64: "Hi" becomes "SGk=".
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        }

        public static string GetBase64ItemRevisionDescription(string description)
        {
            if (string.IsNullOrEmpty(description))
            {
                return string.Empty;
            }

            // Truncation counts UTF-16 characters, not encoded bytes: a 300-character description
            // keeps its first 255 characters.
            int maxDescriptionLength = Math.Min(description.Length, MaxServerSnippetDescriptionLength);
            return Base64Encode(description.Substring(0, maxDescriptionLength));
        }
        
        public static TSnippetKind GetSnippetKindByGuid(this string contentTypeGuid)
        {
            // Null, empty and unmatched GUIDs all fall through to Unknown; matching ignores case.
            if (!string.IsNullOrEmpty(contentTypeGuid))
            {
                if (IsSameText(contentTypeGuid, "CC117CB3-AF0B-42E0-B518-02199C8E4578"))
                {
                    return TSnippetKind.Schematic;
                }
                if (IsSameText(contentTypeGuid, "4C32A6FB-76E4-4546-9F6E-F7C2A6A7B4A2"))
                {
                    return TSnippetKind.Pcb;
                }
            }

            return TSnippetKind.Unknown;
        }

        public static bool ReleaseSnippet(string name, string description, string dataFullFileName, string folderGuid, bool silentMode, bool simpleMode)
        {
            // This check comes first, so a missing file reports an error and returns false before
            // the extension lookup below can throw.
            if (!System.IO.File.Exists(dataFullFileName))
            {
                DXP.Utils.ShowError($"Snippet file {dataFullFileName} is not found", "");
                return false;
            }

            // Each SetParamterValue call writes one named value into this string through ref,
            // building the command's argument list.
            string parameters = string.Empty;
            DXP.Utils.SetParamterValue(ref parameters, "RevisionName", name);
            DXP.Utils.SetParamterValue(ref parameters, "FileName", dataFullFileName);
            DXP.Utils.SetParamterValue(ref parameters, "ObjectKind", "NewAnything");
            DXP.Utils.SetParamterValue(ref parameters, "CreateNewItem", "True");
            DXP.Utils.SetParamterValue(ref parameters, "RunSilent", silentMode.ToString());
            DXP.Utils.SetParamterValue(ref parameters, "SimplifiedMode", simpleMode.ToString());
            string base64Description = GetBase64ItemRevisionDescription(description);
            DXP.Utils.SetParamterValue(ref parameters, "RevisionDescriptionBase64", base64Description);
            // Throws for anything but SchDoc or PcbDoc, even though the file exists.
            string contentTypeGuid = GetSnippetContentTypeGuid(dataFullFileName);
            DXP.Utils.SetParamterValue(ref parameters, "ContentTypeGUID", contentTypeGuid);
            // Without a folder GUID the parameter is left out of the command entirely.
            if (!string.IsNullOrEmpty(folderGuid))
            {
                DXP.Utils.SetParamterValue(ref parameters, "FolderGUID", folderGuid);
            }

            if (!silentMode)
            {
                DXP.Utils.SetParamterValue(ref parameters, "Caption", GetFormCaption(dataFullFileName));
            }

            DXP.Utils.MessageRouterSendCommandToModule("WorkspaceManager:SendToVault", ref parameters, null);
            // True means only that the file existed and the command was sent; the command's own
            // outcome is not read back.
            return true;
        }
        
        public static void CreateReuseBlock()
        {
            // Only the object kind and block kind are passed; no file, name or folder goes with
            // them.
            string parameters = string.Empty;
            DXP.Utils.SetParamterValue(ref parameters, "ObjectKind", "NewAnything");
            DXP.Utils.SetParamterValue(ref parameters, "Kind", "ReuseBlock");
            DXP.Utils.MessageRouterSendCommandToModule("WorkspaceManager:OpenObject", ref parameters, null);
        }

        public static bool IsSnippet(this IULB_ItemRevision itemRevision)
        {
            // A null revision or a missing GUID gives false rather than an exception.
            string contentTypeGuid = itemRevision?.GetContentTypeGUID();
            if (string.IsNullOrEmpty(contentTypeGuid))
            {
                return false;
            }

            return IsSameText(contentTypeGuid, "CC117CB3-AF0B-42E0-B518-02199C8E4578") ||
                   IsSameText(contentTypeGuid, "4C32A6FB-76E4-4546-9F6E-F7C2A6A7B4A2");
        }
        
        public static bool IsReuseBlock(this IULB_ItemRevision itemRevision)
        {
            string contentTypeGuid = itemRevision?.GetContentTypeGUID();
            if (string.IsNullOrEmpty(contentTypeGuid))
            {
                return false;
            }

            return IsSameText(contentTypeGuid, "E9AD78C4-DF30-4278-A945-7C2E422802EA");
        }
        
        public static string GetReuseItemName(this IULB_ItemRevision itemRevision)
        {
            // Falls back to the HRID when the name is null or empty.
            if (string.IsNullOrEmpty(itemRevision.GetName()))
            {
                return itemRevision.GetHRID();
            }

            return itemRevision.GetName();
        }

        public static bool IsReuseSnippetsFeatureAvailable(this IEDMS_Vault vault)
        {
            // Both gates must pass: the vault supports the feature flag and the user's details
            // allow the suffixed feature. A null vault or null user details give false.
            if (vault != null && vault.IsFeatureSupported("DesignReuseSupport"))
            {
                return vault.GetUserDetails()?.IsSuffixedFeatureAllowed("Melnotro_AFS_Reuse_Snippets") ?? false;
            }

            return false;
        }
        
        public static bool IsReuseBlocksFeatureAvailable(this IEDMS_Vault vault)
        {
            // Same two gates as the snippet check, with a different suffixed feature name.
            if (vault != null && vault.IsFeatureSupported("DesignReuseSupport"))
            {
                return vault.GetUserDetails()?.IsSuffixedFeatureAllowed("Melnotro_AFS_Reuse_Blocks") ?? false;
            }

            return false;
        }
    }
}
