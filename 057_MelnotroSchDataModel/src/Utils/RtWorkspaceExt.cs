/*
 * Static helpers around the RT_Workspace API and harness naming strings. GetOwnerProjectFullPath
 * finds the name of a container's owning document, asks the dynamic compilator service for that
 * document's project path, and falls back to a workspace lookup by path. GetOwnerDocumentFullPath
 * returns just the document name. The harness helpers split entry names of the form
 * prefix.{def:id} into an id and a dotted instance name, sharing ChainHarnessStrings and
 * CleanHarnessItemId. GetVariantOption builds one VariantOption on first use, keeps it in a static
 * field and returns it on later calls.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Interfaces.Compilation;
using System.Collections.Generic;
using SCHInterfaces;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using TSystemParameterKind = RT_Workspace.TSystemParameterKind;

namespace Melnotro.Sch.DataModel.Utils
{
    public static class RtWorkspaceExt
    {
        /// <summary>
        /// Set to Title, which is also the first entry in DocumentSystemParameters.
        /// </summary>
        public const TSystemParameterKind FirstSystemParameter = TSystemParameterKind.eSystemParameter_Title;

        /// <summary>
        /// Returns null when the container is null, has no owning document, or the document name is
        /// empty; otherwise it tries two sources for the project path in turn.
        /// </summary>
        public static string GetOwnerProjectFullPath(IBasicContainer container)
        {
            var ownerDocument = container?.GetOwnerDocumentExt();
            var ownerDocFileName = ownerDocument?.GetState_DocumentName();
            if (string.IsNullOrEmpty(ownerDocFileName))
                return null;

            // The compilator service is asked only for documents whose object id DocumentUtils
            // accepts; an empty answer falls through to the workspace lookup.
            if (DocumentUtils.IsDocumentObjectId(ownerDocument.GetState_ObjectId()))
            {
                var ownerProjectPath = IoCProvider.Resolve<ISchDynamicCompilatorExt>().GetOwnerProjectPath(ownerDocFileName);
                if (!string.IsNullOrEmpty(ownerProjectPath))
                    return ownerProjectPath;
            }

            var dxpWorkspace = DXP.GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace;
            // The using declaration disposes the wrapper when the method returns, after the
            // project path has been read through it.
            using var doc = new ComWrapperExt<RT_Workspace.IDocument>(dxpWorkspace?.DM_GetDocumentFromPath(ownerDocFileName), dxpWorkspace, true);
            var rtWorkspaceProject = doc.Value?.DM_Project();
            if (rtWorkspaceProject != null && rtWorkspaceProject.DM_ObjectKind() != RT_Workspace.TWorkspaceObjectId.eWorkspaceObjectProject)
            {
                return rtWorkspaceProject.DM_ProjectFullPath();
            }

            return null;
        }

        public static string GetOwnerDocumentFullPath(IBasicContainer container)
        {
            return container?.GetOwnerDocumentExt()?.GetState_DocumentName();
        }

        /// <summary>
        /// True when the string contains '{' anywhere and ends with '}'; for example "H.{X}"
        /// passes, while "H.{X", an empty string and null fail.
        /// </summary>
        public static bool IsHarnessIdString(this string s)
        {
            if (string.IsNullOrEmpty(s) || s.IndexOf('{') == -1 || (s[s.Length - 1] != '}'))
                return false;
            return true;
        }

        /// <summary>
        /// Joins two harness name parts with a dot and drops whichever part is empty, so ("A", "B")
        /// gives "A.B", ("A", "") gives "A", and two empty parts give an empty string.
        /// </summary>
        public static string ChainHarnessStrings(string s1, string s2)
        {
            if ((s1.Length != 0) && (s2.Length != 0))
                return s1 + "." + s2;
            else if (s1.Length != 0)
                return s1;
            else if (s2.Length != 0)
                return s2;
            else
                return string.Empty;
        }

        /// <summary>
        /// Splits at the first '{': the braced tail becomes the id and the text before it the
        /// instance name. Example: "Harness1.{Def:ABC}" has '{' at index 9, so the tail cleans to
        /// "Def:ABC". The part before ':' ("Def") is taken off, leaving the id "ABC". The prefix
        /// "Harness1." loses its trailing dot, and the instance name becomes "Harness1.Def".
        /// </summary>
        public static void ExtractHarnessIdAndInstanceName(this string entryName, out string harnessId, out string harnessInstanceName)
        {
            // Without a '{' the whole entry is returned as the id, and the instance name stays
            // empty.
            harnessId = entryName;
            harnessInstanceName = string.Empty;

            var idx = entryName.IndexOf('{');
            if (idx == -1)
                return;

            // item id part
            string id = entryName.Substring(idx);
            var itemId = CleanHarnessItemId(id);
            harnessId = itemId;
            var defPos = itemId.IndexOf(':');
            var def = string.Empty;
            // Without a ':' the cleaned text is the whole id, and no definition part is added to
            // the name.
            if (defPos != -1)
            {
                def = itemId.Substring(0, defPos);
                harnessId = itemId.Substring(defPos + 1);
            }

            // record name parts
            var tempName = entryName.Substring(0, idx);
            if ((tempName.Length != 0) && (tempName[tempName.Length - 1] == '.'))
                tempName = tempName.Substring(0, tempName.Length - 1);

            harnessInstanceName = ChainHarnessStrings(tempName, def);
        }

        private static string CleanHarnessItemId(string s)
        {
            // Strips at most one leading '{' and one trailing '}'. The caller always passes text
            // starting at '{', so s is never empty here, and a lone "{" yields an empty string.
            var startPos = (s[0] == '{') ? 1 : 0;
            var endPos = (s[s.Length - 1] == '}') ? s.Length - 1 : s.Length;
            return s.Substring(startPos, endPos - startPos);
        }

        /// <summary>
        /// Shared cache, filled by the first GetVariantOption call that is allowed to create it.
        /// </summary>
        private static VariantOption variantOption;
        /// <summary>
        /// With create false the cached value is returned as it is, which is null until some call
        /// has created it.
        /// </summary>
        public static VariantOption GetVariantOption(bool create = true)
        {
            if (!create || (variantOption != null))
                return variantOption;

            // The field is assigned before loading, so the instance is cached whether or not the
            // load step has run yet.
            variantOption = new VariantOption();
            ContextSwitcher.MainContextSync(() =>
            {
                var wsp = DXP.GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace;
                // The preferences and the variant option are read through wrappers that are
                // disposed at the end of the lambda, after Load has run.
                using var workspacePrefs = new ComWrapperExt<RT_Workspace.IWorkspacePreferences>(wsp.DM_Preferences(), wsp, false);
                using var variantOptions = new ComWrapperExt<RT_Workspace.IVariantOption>(workspacePrefs.Value?.GetVariantOption(), workspacePrefs.Value, false);
                variantOption.Load(variantOptions.Value);
            });

            return variantOption;
        }
        /// <summary>
        /// A hash set lets callers test whether a system parameter kind is in this group in
        /// constant time.
        /// </summary>
        public static readonly HashSet<TSystemParameterKind> DocumentSystemParameters = new HashSet<TSystemParameterKind>
        {
            TSystemParameterKind.eSystemParameter_Title,
            TSystemParameterKind.eSystemParameter_Revision,
            TSystemParameterKind.eSystemParameter_Date,
            TSystemParameterKind.eSystemParameter_Time,
            TSystemParameterKind.eSystemParameter_DocumentFullName,
            TSystemParameterKind.eSystemParameter_DocumentName,
            TSystemParameterKind.eSystemParameter_DocumentNameNoExt,
            TSystemParameterKind.eSystemParameter_DocumentPath,
            TSystemParameterKind.eSystemParameter_DocumentLastSaved,
            TSystemParameterKind.eSystemParameter_DocumentLastPrinted,
            TSystemParameterKind.eSystemParameter_ProjectName,
            TSystemParameterKind.eSystemParameter_ProjectFullName,
            TSystemParameterKind.eSystemParameter_ProjectPath,
            TSystemParameterKind.eSystemParameter_ProjectFilename,
            TSystemParameterKind.eSystemParameter_ProjectRevision,
            TSystemParameterKind.eSystemParameter_ProjectPhysicalDocToolCursor,
            TSystemParameterKind.eSystemParameter_RecursiveDocumentNumber,
            TSystemParameterKind.eSystemParameter_SelfDocumentLevelNumber,
            TSystemParameterKind.eSystemParameter_HarnessTopLevelDesignatorOrTitle_0,
            TSystemParameterKind.eSystemParameter_HarnessTopLevelDesignatorOrTitle_1,
            TSystemParameterKind.eSystemParameter_HarnessTopLevelDesignatorOrTitle_2,
            TSystemParameterKind.eSystemParameter_HarnessTopLevelDesignatorOrTitle_3,
            TSystemParameterKind.eSystemParameter_HarnessTopLevelDesignatorOrTitle_4,
            TSystemParameterKind.eSystemParameter_RoomName,
            TSystemParameterKind.eSystemParameter_ActiveVariant
        };
    }
}
