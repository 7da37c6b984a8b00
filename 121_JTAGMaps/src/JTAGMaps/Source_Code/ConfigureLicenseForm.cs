/*
 * A Windows Forms dialog that edits a licence configuration: the file or server choice, the file
 * name, the server name, the port and the flag that hides PLUS features. The constructor stores
 * the form in a static field, so GetInstance returns the most recently built form until that form
 * is disposed. SetLicenseConfiguration copies a configuration into the controls. The
 * LicenseConfiguration property builds a new object from them each time it is read, so reading it
 * right after setting gives the same values, apart from how the licence type is normalised.
 */
using System.Windows.Forms;

namespace JTAGMaps.Source_Code
{
    /// <summary>
    /// The licence settings page: a licence file or a licence server and its port, and whether the
    /// 'PLUS' features are hidden. While one is open, imported settings go to it.
    /// </summary>
    public class ConfigureLicenseForm : Form
    {
        /// <summary>
        /// Holds only the most recently constructed form. Building a second form replaces the first
        /// here, and disposing the first afterwards leaves the second in place.
        /// </summary>
        private static ConfigureLicenseForm instance;

        private readonly RadioButton rbnLicenseFile = new RadioButton { Text = "License file", Checked = true };
        private readonly TextBox tbxLicenseFileName = new TextBox();
        private readonly RadioButton rbnLicenseServer = new RadioButton { Text = "License server" };
        private readonly TextBox tbxLicenseServerName = new TextBox();
        private readonly NumericUpDown nudPortNumber = new NumericUpDown { Minimum = 0, Maximum = 65535 };
        private readonly CheckBox cbxHidePlusFeatures = new CheckBox { Text = "Hide PLUS features" };

        public ConfigureLicenseForm()
        {
            instance = this;
            Text = "JTAG Maps License";
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            layout.Controls.AddRange(new Control[] { rbnLicenseFile, tbxLicenseFileName, rbnLicenseServer, tbxLicenseServerName, nudPortNumber, cbxHidePlusFeatures });
            Controls.Add(layout);
            ThemeHelper.ApplyDXPThemeColorsDialog(this);
            ThemeHelper.ApplyDXPThemeColorsRadioButton(rbnLicenseFile);
            ThemeHelper.ApplyDXPThemeColorsRadioButton(rbnLicenseServer);
            ThemeHelper.ApplyDXPThemeColorsTextBox(tbxLicenseFileName);
            ThemeHelper.ApplyDXPThemeColorsTextBox(tbxLicenseServerName);
            ThemeHelper.ApplyDXPThemeColorsNumericUpDown(nudPortNumber);
            ThemeHelper.ApplyDXPThemeColorsCheckBox(cbxHidePlusFeatures);
            // Runs after theming and replaces the initial field settings, such as the checked file
            // button, with the values of a default configuration.
            SetLicenseConfiguration(new LicenseConfiguration());
        }

        /// <summary>
        /// The open page, or null when none is open.
        /// </summary>
        public static ConfigureLicenseForm GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The licence configuration as the page's fields hold it.
        /// </summary>
        public LicenseConfiguration LicenseConfiguration => new LicenseConfiguration
        {
            LicenseType = rbnLicenseServer.Checked ? LicenseConfiguration.LICENSE_TYPE_SERVER : LicenseConfiguration.LICENSE_TYPE_FILE,
            LicenseFileName = tbxLicenseFileName.Text,
            LicenseServerName = tbxLicenseServerName.Text,
            PortNumber = (int)nudPortNumber.Value,
            HidePlusFeatures = cbxHidePlusFeatures.Checked
        };

        public void SetLicenseConfiguration(LicenseConfiguration licenseConfig)
        {
            rbnLicenseServer.Checked = licenseConfig.LicenseType == LicenseConfiguration.LICENSE_TYPE_SERVER;
            // Any type other than the server constant checks the file button. For example, an
            // unrecognised type read back through LicenseConfiguration becomes LICENSE_TYPE_FILE.
            rbnLicenseFile.Checked = !rbnLicenseServer.Checked;
            tbxLicenseFileName.Text = licenseConfig.LicenseFileName;
            tbxLicenseServerName.Text = licenseConfig.LicenseServerName;
            // NumericUpDown rejects a value outside 0 to 65535 with ArgumentOutOfRangeException.
            // Such a port therefore throws here, and the hide flag below is not set.
            nudPortNumber.Value = licenseConfig.PortNumber;
            cbxHidePlusFeatures.Checked = licenseConfig.HidePlusFeatures;
        }

        protected override void Dispose(bool disposing)
        {
            // Clears the static field only if it still points at this form, so disposing an older
            // form does not drop a newer one.
            if (instance == this)
                instance = null;
            base.Dispose(disposing);
        }
    }
}
