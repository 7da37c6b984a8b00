using System.Windows.Forms;

namespace SchLibGenerationTool.Common
{
    /// <summary>
    /// The text on the clipboard, which seeds the pin import wizard.
    /// </summary>
    public static class ClipboardProvider
    {
        public static bool ContainsText()
        {
            return Clipboard.ContainsText();
        }

        public static string GetText()
        {
            return Clipboard.GetText();
        }
    }
}
