/*
 * Shows an error message in a read-only text box, with a details pane that starts collapsed. The
 * details button toggles the pane and renames itself to match the pane's state. OK closes the
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melnotro.Designer.InteractiveProperties
{
    /// <summary>
    /// Form that can be used for displaying an error message with details
    /// </summary>
    public partial class ErrorMessageForm : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">displayed message</param>
        /// <param name="details">details</param>
        public ErrorMessageForm(string message, string details)
        {
            InitializeComponent();

            Text = string.Format("Error - {0}", "InteractiveProperties");
            // When the system menu font is Segoe UI, the form uses that family at 8 points;
            // otherwise it keeps the font set in the designer.
            if (SystemFonts.MenuFont.FontFamily.Name == "Segoe UI")
            {
                this.Font = new Font(SystemFonts.MenuFont.FontFamily, 8f);
            }
            errorMessageTextBox.Text = message;
            detailsTextBox.Text = details;
        }

        private void UpdateControls()
        {
            // Runs after each toggle so the caption names the action the next click will perform.
            detailsButton.Text = splitContainer.Panel2Collapsed ? "Show Details" : "Hide Details";
        }

        private void DetailsButton_Click(object sender, EventArgs e)
        {
            splitContainer.Panel2Collapsed = !splitContainer.Panel2Collapsed;
            UpdateControls();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
