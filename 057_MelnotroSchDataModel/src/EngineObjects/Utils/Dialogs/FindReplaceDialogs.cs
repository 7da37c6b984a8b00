/*
 * Connects an IFindReplaceData to the schematic helper's find, replace and jump dialogs, and
 * reports the outcome to the user. The import methods copy each field into a local, pass the
 * locals by ref to the helper, and write them back only when the helper returns true, so a
 * cancelled dialog leaves the data unchanged. The show methods either report "not found" for zero
 * matches or open the Messages panel, and the replace variant also reports the replacement count.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Editor;
using Melnotro.Sch.Interfaces.UI;
using RT_ClientAPI;
using RT_ClientServerInterface;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Dialogs
{
    public class FindReplaceDialogs : IFindReplaceDialogs
    {
        private const string MessageErrorNotFound = " not found.";
        /// <summary>
        /// Used as the middle of the replace summary, for example: 3 replacement(s) made for "R1".
        /// </summary>
        private const string MessageTextReplaced = " replacement(s) made for ";

        public bool ImportFromUserFind(IFindReplaceData findReplaceData)
        {
            // Properties cannot be passed by ref, which is why each field is copied into a local
            // first.
            string searchText = findReplaceData.SearchText;
            TFindReplaceIdentifierScope identifierScope = findReplaceData.IdentifierScope;
            TFindReplaceSheetScope documentScope = findReplaceData.DocumentScope;
            TFindReplaceSelectionCriteria selectionCriteria = findReplaceData.SelectionCriteria;
            bool caseSensitive = findReplaceData.CaseSensitive;
            bool navigateAfterFind = findReplaceData.NavigateAfterFind;
            bool wholeWordOnly = findReplaceData.WholeWordOnly;
            bool isRegEx = findReplaceData.IsRegEx;
            // The find dialog handles NavigateAfterFind and MaskMatching; the replace dialog
            // instead handles ReplaceText and PromptOnReplace.
            bool maskMatching = findReplaceData.MaskMatching;

            bool result = SchDataModel.Instance.Helper.FindReplace_Import_FromUser_Find(ref searchText,
                ref identifierScope, ref documentScope, ref selectionCriteria, ref caseSensitive, ref navigateAfterFind, ref wholeWordOnly, ref isRegEx, ref maskMatching);
            // Writing back only on success keeps the caller's data intact when the dialog is
            // dismissed.
            if (result)
            {
                findReplaceData.SearchText = searchText;
                findReplaceData.IdentifierScope = identifierScope;
                findReplaceData.DocumentScope = documentScope;
                findReplaceData.SelectionCriteria = selectionCriteria;
                findReplaceData.CaseSensitive = caseSensitive;
                findReplaceData.NavigateAfterFind = navigateAfterFind;
                findReplaceData.WholeWordOnly = wholeWordOnly;
                findReplaceData.IsRegEx = isRegEx;
                findReplaceData.MaskMatching = maskMatching;
            }
            return result;
        }

        public bool ImportFromUserReplace(IFindReplaceData findReplaceData)
        {
            string searchText = findReplaceData.SearchText;
            string replaceText = findReplaceData.ReplaceText;
            TFindReplaceIdentifierScope identifierScope = findReplaceData.IdentifierScope;
            TFindReplaceSheetScope documentScope = findReplaceData.DocumentScope;
            TFindReplaceSelectionCriteria selectionCriteria = findReplaceData.SelectionCriteria;
            bool caseSensitive = findReplaceData.CaseSensitive;
            bool promptOnReplace = findReplaceData.PromptOnReplace;
            bool wholeWordOnly = findReplaceData.WholeWordOnly;
            bool isRegEx = findReplaceData.IsRegEx;

            // Takes the same ref round trip as the find dialog, over the replace dialog's own
            // field set.
            bool result = SchDataModel.Instance.Helper.FindReplace_Import_FromUser_Replace(ref searchText, ref replaceText,
                ref identifierScope, ref documentScope, ref selectionCriteria, ref caseSensitive, ref promptOnReplace, ref wholeWordOnly, ref isRegEx);

            if (result)
            {
                findReplaceData.SearchText = searchText;
                findReplaceData.ReplaceText = replaceText;
                findReplaceData.IdentifierScope = identifierScope;
                findReplaceData.DocumentScope = documentScope;
                findReplaceData.SelectionCriteria = selectionCriteria;
                findReplaceData.CaseSensitive = caseSensitive;
                findReplaceData.PromptOnReplace = promptOnReplace;
                findReplaceData.WholeWordOnly = wholeWordOnly;
                findReplaceData.IsRegEx = isRegEx;
            }
            return result;
        }

        /// <summary>
        /// A direct pass-through; both out values come from the helper.
        /// </summary>
        public bool RunJumpComponentDialog(out string searchText, out TFindReplaceSheetScope documentScope)
        {
            return SchDataModel.Instance.Helper.FindReplace_RunJumpComponentDialog(out searchText, out documentScope);
        }

        /// <summary>
        /// lastNavigated and newSearch are ref, so the helper can update the caller's navigation
        /// state between calls.
        /// </summary>
        public void RunTextFindNavigateDialog(RT_SchDataModel.IFindReplaceAsync findReplaceAsync, string searchText,
            RT_SchDataModel.IFoundObjects foundObjects, ref string lastNavigated, ref bool newSearch)
        {
            SchDataModel.Instance.Helper.FindReplace_RunTextFindNavigateDialog(findReplaceAsync, searchText, foundObjects, 
            ref lastNavigated, ref newSearch);
        }

        public void ShowSearchResult(int count, IFindReplaceData findReplaceData)
        {
            if (count == 0)
            {
                // An empty or null search text gives zero matches without showing any error.
                if (!string.IsNullOrEmpty(findReplaceData.SearchText))
                {
                    DXP.Utils.ShowError("\"" + findReplaceData.SearchText + "\" not found.");
                }
            }
            else
            {
                // With at least one match, the results are shown in the Messages panel.
                ShowMessagesPanel();
            }
        }

        public void ShowReplaceResult(int count, IFindReplaceData findReplaceData, bool replaceAborted)
        {
            if (count == 0)
            {
                // A replace the user aborted with zero replacements shows nothing at all.
                if (!replaceAborted && !string.IsNullOrEmpty(findReplaceData.SearchText))
                {
                    DXP.Utils.ShowError("\"" + findReplaceData.SearchText + "\" not found.");
                }
            }
            else
            {
                ShowMessagesPanel();
                // Example: with count 5 and search text "VCC", the message is 5 replacement(s)
                // made for "VCC".
                DXP.Utils.ShowInfo(string.Format("{0}{1}\"{2}\"", count, MessageTextReplaced, findReplaceData.SearchText));
            }
        }

        private static void ShowMessagesPanel()
        {
            // Asks the client to show the Messages panel with SetFocus=False, then hands keyboard
            // focus back to the current form below.
            DXP.Utils.MessageRouterSendCommandToModule("Client:CustomizeResources",
                "ObjectKind=Panel|Action=Show|Id=Messages|SetFocus=False", null);
            // The wrapper is disposed by the using block; focus is only set when a GUI manager was
            // obtained.
            using (var guiManager = new ComWrapperExt<IGUIManager>(
                DXP.GlobalVars.Client?.GetGUIManager(), DXP.GlobalVars.Client))
                if (guiManager.Value != null)
                    Melnotro.Sch.Base.Utils.WinApi.SetFocus(guiManager.Value.GetCurrentFormHandle());
        }
    }
}
