// Stand-in for the host's Melnotro.Controls.Style: the UI theme Windows Forms dialogs are drawn in.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Melnotro.Controls
{
    public static class Style
    {
        public static string ThemeName { get; private set; }

        /// <summary>The skin the host draws its forms in; none until the host sets one.</summary>
        public static string SkinName { get; set; }

        public static IDictionary<string, string> Attributes { get; private set; } = new Dictionary<string, string>();

        public static Color PanelBackgroundColor => Dark ? Color.FromArgb(45, 45, 48) : SystemColors.Control;

        public static Color DarkBorderColor => Dark ? Color.FromArgb(28, 28, 30) : SystemColors.ControlDark;

        private static bool Dark => ThemeName != null && ThemeName.Contains("Dark");

        public static void Init(string themeName)
        {
            Init(themeName, new Dictionary<string, string>());
        }

        public static void Init(string themeName, IDictionary<string, string> attributes)
        {
            ThemeName = themeName;
            Attributes = attributes ?? new Dictionary<string, string>();
        }

        public static void ApplyDefaultStyle(Control control)
        {
            control.BackColor = SystemColors.Control;
            control.ForeColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Dark themes draw light text on dark gray.
        /// </summary>
        public static void ApplySkin(Control control)
        {
            control.BackColor = PanelBackgroundColor;
            control.ForeColor = Dark ? Color.WhiteSmoke : SystemColors.ControlText;
        }
    }
}
