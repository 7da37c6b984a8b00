using System.IO;
using System.Windows;

namespace HyperLynxConnector.WPF
{
    /// <summary>
    /// The connector's settings: the export folder and the HyperLynx installation. They are saved to the settings
    /// file when the window closes, where GetSettings reads them back.
    /// </summary>
    public partial class SettingsPanel : Melnotro.Controls.Wpf.Window
    {
        private readonly HyperLynxConnectorViewModel viewModel;

        public SettingsPanel(HyperLynxConnectorViewModel viewModel)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            ExportFolder.Text = viewModel.export_folder;
            HyperLynxFolder.Text = viewModel.hyperlynx_folder;
            BswExe.Text = viewModel.bswexe;
        }

        private void FindHyperLynxClick(object sender, RoutedEventArgs e)
        {
            // The user picks one executable when the folder holds several HyperLynx versions.
            if (ConnectorPanel.CheckHyperLynxInstall(viewModel, HyperLynxFolder.Text, true))
                HyperLynxFolder.Text = viewModel.hyperlynx_folder;
            BswExe.Text = viewModel.bswexe;
        }

        private void OkClick(object sender, RoutedEventArgs e) => Close();

        /// <summary>Writes the [SETTINGS] section that GetSettings reads.</summary>
        private void SettingsPanel_OnClosed(object sender, System.EventArgs e)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(viewModel.default_settingsini));
            File.WriteAllLines(viewModel.default_settingsini, new[]
            {
                "[SETTINGS]",
                "export_folder=" + ExportFolder.Text,
                "default_mentor_folder=" + HyperLynxFolder.Text
            });
        }
    }
}
