/*
 * Shows a task dialog that steers the user from vault content to the part search panel, then acts
 * on the result: one outcome opens the panel, another opens the documentation page.
 */
using System.Collections.Generic;
using Melnotro.Edp.PartSearch.Interfaces;
using DXP;
using Melnotro.Dxp.Classes.Utils;

namespace VaultExplorer.Wpf.Dialogs
{
    internal static class PartSearchPromotionDialog
    {
        private const string PartSearchHelpLink = "https://docs.example/documentation/manufacturer-part-search";

        public static void Show()
        {
            var topicText = "Content Vault replaced with Manufacturer Part Search";
            var messageText = "In order to enhance your experience, increase performance and most importantly " +
                              "improve search and usage capabilities, Content Vault models are now part of the " +
                              "Manufacturer Part Search panel.";
            // Each button string holds a caption and a description, separated by a newline.
            var buttonsList = new List<string>() { "Proceed with Search" + "\n" + "Open the Manufacturer Part Search panel",
                                                   "Learn More" + "\n" + "Visit documentation about the Manufacturer Part Search panel" };
            TaskDialogResult result = Utils.RunTaskDialog(topicText, messageText, buttonsList, TaskDialogIcon.Information, false);

            // OK opens the search panel with an empty search text, Cancel starts the documentation
            // link through ProcessHelper, and any other result does nothing.
            if (result == TaskDialogResult.OK)
                PartSearchEntry.Instance.ShowSearchPanel("");
            else if (result == TaskDialogResult.Cancel)
                ProcessHelper.SafeStartProcess(PartSearchHelpLink);
        }
    }
}
