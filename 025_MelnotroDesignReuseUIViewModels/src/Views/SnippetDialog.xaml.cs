/*
 * A modal WPF dialog that edits a snippet's name, description and folder. The folder's guid and
 * displayed path change only through the provider's folder chooser, and callers read the results
 * from the properties after the dialog closes.
 */
using System.Windows;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;

namespace Melnotro.DesignReuse.UI.Views
{
    /// <summary>
    /// Asks for a snippet's name, description and folder; the folder is chosen through the
    /// provider the snippet belongs to.
    /// </summary>
    public partial class SnippetDialog : Window
    {
        private readonly IReuseItemsProvider provider;
        /// <summary>
        /// This field is not readonly because ChooseFolder can replace it through ref.
        /// </summary>
        private string folderGuid;

        public SnippetDialog(IReuseItemsProvider provider, string caption, string name, string description, string folderGuid, string folderPath)
        {
            InitializeComponent();
            this.provider = provider;
            this.folderGuid = folderGuid;
            Title = caption;
            NameBox.Text = name;
            DescriptionBox.Text = description;
            FolderBox.Text = folderPath;
        }

        public string SnippetName => NameBox.Text;
        public string SnippetDescription => DescriptionBox.Text;
        public string FolderGuid => folderGuid;
        public string FolderPath => FolderBox.Text;

        private void OnBrowse(object sender, RoutedEventArgs e)
        {
            string path = FolderBox.Text;
            // Both values go by ref. The provider may write folderGuid directly, while the text
            // box is updated only when ChooseFolder returns true.
            if (provider.ChooseFolder(ref folderGuid, ref path))
            {
                FolderBox.Text = path;
            }
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a modal WPF window, so a blank name also closes the
            // dialog, with a false result.
            DialogResult = !string.IsNullOrWhiteSpace(NameBox.Text);
        }
    }
}
