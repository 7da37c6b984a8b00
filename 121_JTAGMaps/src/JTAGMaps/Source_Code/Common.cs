namespace JTAGMaps.Source_Code
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DXP;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using Newtonsoft.Json;
    using SCH;

    /// <summary>
    /// Encapsulates theme helper methods for Melnotro Designer UI elements.
    /// Provides methods to apply theme-specific colors and styles to controls.
    /// </summary>
    internal static class ThemeHelper
    {
        // Melnotro DXP theme-specific windows and controls "coloring".

        /// <summary>
        /// Applies the Melnotro Designer dialog theme colors to the specified form.
        /// </summary>
        /// <param name="frm">Form whose theme colors will be applied.</param>
        public static void ApplyDXPThemeColorsDialog(Form frm)
        {
            frm.BackColor = GetThemeColor("DialogBody");
            frm.ForeColor = GetThemeColor("PanelFont");
        }

        /// <summary>
        /// Applies the Melnotro Designer dockable panels theme colors to the specified form.
        /// </summary>
        /// <param name="frm">Form whose theme colors will be applied.</param>
        public static void ApplyDXPThemeColorsPanel(Form frm)
        {
            frm.BackColor = GetThemeColor("PanelBody");
            frm.ForeColor = GetThemeColor("PanelFont");
        }

        /// <summary>
        /// Applies the Melnotro Designer theme colors to the specified button.
        /// Handles both enabled and disabled states, updating background, foreground,
        /// border, and hover/pressed colors.
        /// </summary>
        /// <param name="btn">Button whose appearance will be updated.</param>
        public static void ApplyDXPThemeColorsButton(Button btn)
        {
            // FlatAppearance colours only take effect when FlatStyle is Flat, so this must be set
            // before the hover, pressed and border colours mean anything.
            btn.FlatStyle = FlatStyle.Flat;
            // The colours are chosen from the Enabled state at the moment of the call, so this
            // must be called again whenever Enabled changes or the button keeps its old look.
            if (btn.Enabled == true)
            {
                btn.BackColor = GetThemeColor("Button");
                btn.ForeColor = GetThemeColor("ButtonFont");
                btn.FlatAppearance.BorderColor = GetThemeColor("Border");
            }
            else
            {
                btn.BackColor = GetThemeColor("ButtonDisabled");
                btn.ForeColor = GetThemeColor("DisabledFont");
                btn.FlatAppearance.BorderColor = GetThemeColor("ButtonBorderDisabled");
            }
            // Hover and pressed colours are set in both states; a disabled button does not react
            // to the mouse, so they only matter once it is enabled again.
            btn.FlatAppearance.MouseOverBackColor = GetThemeColor("ButtonActive");
            btn.FlatAppearance.MouseDownBackColor = GetThemeColor("ButtonPressed");
            btn.Refresh();
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="TextBox"/> control.
        /// </summary>
        /// <param name="tbx">The text box whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsTextBox(TextBox tbx)
        {
            tbx.BackColor = GetThemeColor("EditBoxBack");
            tbx.ForeColor = GetThemeColor("AccentFont");
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="GroupBox"/> control.
        /// </summary>
        /// <param name="gbx">The group box whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsGroupBox(GroupBox gbx)
        {
            gbx.BackColor = GetThemeColor("PanelBody");
            gbx.ForeColor = GetThemeColor("PanelFont");
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="RadioButton"/> control,
        /// including checked state, hover and pressed states.
        /// </summary>
        /// <param name="rbn">The radio button whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsRadioButton(RadioButton rbn)
        {
            // Flat style is needed for the checked, hover and pressed colours below to be used.
            rbn.FlatStyle = FlatStyle.Flat;
            rbn.BackColor = GetThemeColor("PanelBody");
            rbn.ForeColor = GetThemeColor("PanelFont");
            rbn.FlatAppearance.BorderColor = GetThemeColor("Border");
            rbn.FlatAppearance.CheckedBackColor = GetThemeColor("Button");
            rbn.FlatAppearance.MouseOverBackColor = GetThemeColor("ButtonActive");
            rbn.FlatAppearance.MouseDownBackColor = GetThemeColor("ButtonPressed");
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="CheckBox"/> control,
        /// including checked state, hover, and pressed states.
        /// </summary>
        /// <param name="cbx">The check box whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsCheckBox(CheckBox cbx)
        {
            // Flat style is needed for the checked, hover and pressed colours below to be used.
            cbx.FlatStyle = FlatStyle.Flat;
            cbx.BackColor = GetThemeColor("PanelBody");
            cbx.ForeColor = GetThemeColor("PanelFont");
            cbx.FlatAppearance.BorderColor = GetThemeColor("Border");
            cbx.FlatAppearance.CheckedBackColor = GetThemeColor("Button");
            cbx.FlatAppearance.MouseOverBackColor = GetThemeColor("ButtonActive");
            cbx.FlatAppearance.MouseDownBackColor = GetThemeColor("ButtonPressed");
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="NumericUpDown"/> control.
        /// </summary>
        /// <param name="nud">The numeric up down control whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsNumericUpDown(NumericUpDown nud)
        {
            nud.BackColor = GetThemeColor("EditBoxBack");
            nud.ForeColor = GetThemeColor("AccentFont");
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="TabPage"/> control.
        /// </summary>
        /// <param name="tp">The tab page whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsTabPage(TabPage tp)
        {
            tp.BackColor = GetThemeColor("PanelBody");
            tp.ForeColor = GetThemeColor("PanelFont");
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="DataGridView"/> control,
        /// including backgrounds, grid lines, cell, header, selection, and font colors.
        /// </summary>
        /// <param name="dgv">The data grid view whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsDataGridView(DataGridView dgv)
        {
            dgv.BackgroundColor = GetThemeColor("PlainArea");
            dgv.GridColor = GetThemeColor("GridLine");
            dgv.ForeColor = GetThemeColor("PanelFont");
            // Cell
            dgv.DefaultCellStyle.BackColor = GetThemeColor("PlainArea");
            dgv.DefaultCellStyle.ForeColor = GetThemeColor("PanelFont");
            dgv.DefaultCellStyle.SelectionBackColor = GetThemeColor("SelectedBack");
            dgv.DefaultCellStyle.SelectionForeColor = GetThemeColor("SelectedFont");
            // Header
            dgv.EnableHeadersVisualStyles = false;
            dgv.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dgv.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dgv.ColumnHeadersDefaultCellStyle.BackColor = GetThemeColor("Header");
            dgv.ColumnHeadersDefaultCellStyle.ForeColor = GetThemeColor("PanelFont");
            dgv.ColumnHeadersDefaultCellStyle.SelectionBackColor = GetThemeColor("Button");    // Setting this for a very subtle look change (selection not available).
            dgv.ColumnHeadersDefaultCellStyle.SelectionForeColor = GetThemeColor("PanelFont"); // Setting this for a very subtle look change (selection not available).
            dgv.RowHeadersDefaultCellStyle.BackColor = GetThemeColor("Header");
            dgv.RowHeadersDefaultCellStyle.ForeColor = GetThemeColor("PanelFont");
            dgv.RowHeadersDefaultCellStyle.SelectionBackColor = GetThemeColor("Button");   // Setting this for a very subtle look change (selection not available).
            dgv.RowHeadersDefaultCellStyle.SelectionForeColor = GetThemeColor("PanelFont");// Setting this for a very subtle look change (selection not available).
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="ListView"/> control.
        /// Placeholder method: Listviews do not show correct colors in current versions of Melnotro Designer.
        /// </summary>
        /// <param name="lv">The list view whose theme colors would be updated.</param>
        public static void ApplyDXPThemeColorsListView(ListView lv)
        {
        }
        
        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="TabControl"/> control.
        /// </summary>
        /// <param name="tc">The tab control whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsTabControl(TabControl tc)
        {
            tc.BackColor = GetThemeColor("PanelBody");
            tc.ForeColor = GetThemeColor("PanelFont");
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="ProgressBar"/> control.
        /// </summary>
        /// <param name="pb">The progress bar whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsProgressBar(ProgressBar pb)
        {
            pb.BackColor = GetThemeColor("PanelBody");
            // Both colours are set to the panel body, so the bar blends into its panel.
            pb.ForeColor = GetThemeColor("PanelBody");
        }
        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="LinkLabel"/> control.
        /// </summary>
        /// <param name="ll">The link label whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsLinkLabel(LinkLabel ll)
        {
            ll.LinkColor = GetThemeColor("Link");
            // Visited links use the same colour as unvisited ones, so a link never changes colour
            // after it has been clicked.
            ll.VisitedLinkColor = GetThemeColor("Link");
            ll.ActiveLinkColor = GetThemeColor("LinkActiveHot");
        }

        /// <summary>
        /// Applies Melnotro Designer theme colors to a <see cref="ToolTip"/> control.
        /// </summary>
        /// <param name="tt">The tooltip control whose theme colors will be updated.</param>
        public static void ApplyDXPThemeColorsToolTip(ToolTip tt)
        {
            // With OwnerDraw on, the form must handle the tooltip's Draw event; the BackColor and
            // ForeColor are only honoured where that handler paints them.
            tt.OwnerDraw = true;
            tt.BackColor = GetThemeColor("Tooltip");
            tt.ForeColor = GetThemeColor("TooltipFont");
        }

        /// <summary>
        /// Applies the Melnotro DXP theme colors to the specified context menu strip.
        /// </summary>
        /// <param name="cms">The context menu strip to which theme colors will be applied.</param>
        public static void ApplyDXPThemeColorsContextMenuStrip(ContextMenuStrip cms)
        {
            // With the image margin hidden, any item images or check marks have no space to draw
            // in.
            cms.ShowImageMargin = false;
            cms.BackColor = GetThemeColor("MenuBackground");

            // Only top-level items are coloured; drop-down sub-items and items added after this
            // call keep their default colours.
            foreach (var item in cms.Items)
            {
                if (item is ToolStripMenuItem)
                {
                    var tsmi = item as ToolStripMenuItem;
                    tsmi.ForeColor = GetThemeColor("MenuFont");
                }
                else if (item is ToolStripSeparator)
                {
                    var tsseps = item as ToolStripSeparator;
                    tsseps.ForeColor = GetThemeColor("Border");
                }
            }
        }

        /// <summary>
        /// Retrieves the current DXP UI theme color as a <see cref="Color"/>.
        /// </summary>
        /// <param name="colorName">The name of the color in the DXP theme.</param>
        /// <returns>The corresponding <see cref="System.Drawing.Color"/>.</returns>
        public static System.Drawing.Color GetThemeColor(string colorName)
        {
            // The theme is fetched again on every call rather than cached, so a colour asked for
            // after the user switches theme reflects the new theme. Each control helper therefore
            // makes one host round trip per colour it sets.
            IUITheme theme = IUIThemeManagerHelper.CurrentUITheme(DXP.GlobalVars.UIThemeManager);
            int intColorValue;
            // The returned status is not checked; if the name is not known to the theme, the out
            // value is whatever the host leaves in it and is converted as it stands.
            theme.GetThemeColor(colorName, out intColorValue);

            return IntToColor(intColorValue);
        }

        /// <summary>
        /// Retrieves a color value associated with a specific element and state from the current DXP UIThemeManager.
        /// </summary>
        /// <param name="element">The UI element identifier for which to retrieve the color.</param>
        /// <param name="state">The state (e.g., "Normal", "Hover") of the element to retrieve the color for.</param>
        /// <returns>A System.Drawing.Color representing the color of the specified element and state.</returns>
        public static System.Drawing.Color GetElementColor(string element, string state)
        {
            IUITheme theme = IUIThemeManagerHelper.CurrentUITheme(DXP.GlobalVars.UIThemeManager);
            int intColorValue;
            // Same as GetThemeColor: the status is ignored and whatever value comes back is
            // converted.
            theme.GetElementColor(element, state, out intColorValue);

            return IntToColor(intColorValue);
        }

        /// <summary>
        /// Converts an integer-encoded BGR color to an ARGB Color object.
        /// </summary>
        /// <param name="color">The integer representing a color in BGR format.</param>
        /// <returns>A System.Drawing.Color object constructed from the blue, green, and red components.</returns>
        private static System.Drawing.Color IntToColor(int color)
        {
            // BitConverter follows the machine's byte order, and the index mapping below assumes
            // little-endian, which is the case on Windows desktops.
            byte[] bytes = BitConverter.GetBytes(color);
            // The theme returns colours packed with red in the lowest byte, so on a little-endian
            // machine byte 0 is red, byte 1 green and byte 2 blue; for example 0x00FF8000 gives
            // bytes 00, 80, FF and so the colour R=0, G=128, B=255. The top byte is ignored and
            // the result is always fully opaque.
            return Color.FromArgb(bytes[0], bytes[1], bytes[2]);
        }
    }

    /// <summary>
    /// Provides information about a wire, including its full document path, schematic wire object, and color.
    /// </summary>
    /// <remarks>The WireInfo class encapsulates properties that describe a wire within a schematic document,
    /// such as the document's file path, the associated ISch_Wire object, and its display color. This class is typically
    /// used to exchange wire-related metadata between different components or systems handling schematic data
    /// operations.</remarks>
    public class WireInfo
    {
        private string documentFullPath;
        private ISch_Wire wire;
        private int color;

        /// <summary>
        /// Gets or sets the wire object associated with this instance.
        /// </summary>
        /// <remarks>The Wire property provides access to the underlying ISch_Wire object, which
        /// represents a schematic wire within the document. Assigning a non-null value sets the wire to be
        /// managed by this instance; retrieving the property returns the currently assigned wire
        /// object.</remarks>
        public ISch_Wire Wire
        {
            get
            {
                return wire;
            }
            set
            {
                wire = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the wire represented by this instance.
        /// </summary>
        public int IColor
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        /// <summary>
        /// Gets or sets the full path of the document associated with the wire.
        /// </summary>
        public string DocumentFullPath
        {
            get
            {
                return documentFullPath;
            }
            set
            {
                documentFullPath = value;
            }
        }
    }

    /// <summary>
    /// Provides extension methods for launching a 'mailto' link with customizable recipient, subject, and body content.
    /// </summary>
    public static class MailToProcess
    {
        /// <summary>
        /// Builds a 'mailto' URI with the given recipient, subject, and body and assigns it as the start information of this process.
        /// </summary>
        /// <remarks>This method configures the process to launch the default mail client with the specified
        /// recipient, subject, and body once it is started. Any provided arguments are properly escaped for use in a 'mailto' link.</remarks>
        /// <param name="to">The recipient's email address. If empty, the recipient field is left blank.</param>
        /// <param name="subject">The subject of the email. If null or empty, omits the subject field from the link.</param>
        /// <param name="body">The body text of the email. If null or empty, omits the body field from the link.</param>
        public static void CreateMail(this Process process, string to, string subject, string body)
        {
            var mailToUri = new StringBuilder();
            mailToUri.Append(Uri.UriSchemeMailto + ":");
            mailToUri.Append(FormatMailToArgument(to));
            // The "?" is added only when there is at least one field, so a link with just a
            // recipient stays as "mailto:addr".
            if (!String.IsNullOrEmpty(subject) || !String.IsNullOrEmpty(body))
            {
                mailToUri.Append("?");
                var arguments = new List<string>();
                if (!String.IsNullOrEmpty(subject)) arguments.Add("subject=" + FormatMailToArgument(subject));
                if (!String.IsNullOrEmpty(body)) arguments.Add("body=" + FormatMailToArgument(body));

                var parameters = String.Join("&", arguments.ToArray());
                mailToUri.Append(parameters);
            }

            // This only sets up the start information; the mail client opens when the caller
            // starts the process, and that relies on the shell association for mailto.
            process.StartInfo = new ProcessStartInfo(mailToUri.ToString());
        }

        /// <summary>
        /// Escapes the specified argument for use in a 'mailto' URI.
        /// </summary>
        /// <param name="argument">The email argument to escape. Typically represents the recipient's email address.</param>
        /// <returns>The escaped string, suitable for embedding in a 'mailto' URI.</returns>
        private static string FormatMailToArgument(string argument)
        {
            return Uri.EscapeDataString(argument);
        }
    }
}
