// Stand-in for the SelsaRix UI library's SelsaRix.UI.UIHelper: no screen here, so each message goes
// to the console and to Messages, and each question gets YesNoAnswer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore.Models;

namespace SelsaRix.UI
{
    /// <summary>
    /// All message and question methods go through Show and ignore owner, title, icon, button texts
    /// and onShown, which is never raised; the cursor and progress methods do nothing.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// The messages and questions shown, in order.
        /// </summary>
        public static List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// What every yes/no question is answered.
        /// </summary>
        public static bool YesNoAnswer { get; set; } = true;

        public static void SetMouseWaitCursor()
        {
        }

        public static void SetMouseDefaultCursor()
        {
        }

        public static void ShowProgressDialog()
        {
        }

        public static void UpdateProgressDialog(string caption, int progress)
        {
        }

        public static void CloseProgressDialog()
        {
        }

        public static bool ShowYesNoDialog(object owner, string message, string title = null, string yesText = null, string noText = null, string defaultButton = null, EventHandler onShown = null, bool topMost = false)
        {
            Show(message, null);
            return YesNoAnswer;
        }

        public static DialogResult ShowMessage(string message, string title = "[SelsaRix]", EMessageBoxIcon icon = EMessageBoxIcon.Information, List<Tuple<string, string>> actionLinks = null, EventHandler onShown = null)
        {
            return Show(message, actionLinks);
        }

        public static DialogResult ShowMessage(string message, EMessageBoxIcon icon, EventHandler onShown = null)
        {
            return Show(message, null);
        }

        public static bool ShowMessage(int owner, string message, string title, EMessageBoxIcon icon)
        {
            return Show(message, null) == DialogResult.OK;
        }

        public static void ShowErrorMessage(string message, string title = null, List<Tuple<string, string>> actionLinks = null)
        {
            Show(message, actionLinks);
        }

        public static void ShowConfigurationError(string title, string message, ConfigurationModel configuration)
        {
            Show(message, null);
        }

        private static DialogResult Show(string message, List<Tuple<string, string>> actionLinks)
        {
            // Links show only by their second item, so "Failed" with (Help, Guide) and (Log, File)
            // is recorded as "Failed Guide File".
            var text = actionLinks == null ? message : message + " " + string.Join(" ", actionLinks.Select(l => l.Item2));
            lock (Messages)
                Messages.Add(text);
            Console.WriteLine(text);
            return DialogResult.OK;
        }
    }
}
