/*
 * Dialog that gathers source files and an output folder, then drives the controller. Import clears
 * what was loaded before, loads the listed files and imports them into the chosen folder. The
 * button handlers are wired in the constructor, and InitWizardController fills the optional
 * introduction from the controller. The list box is the only store of chosen files and is read
 * back through FileNames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SDKImporter
{
    /// <summary>
    /// The import wizard in its plainest form: an optional introduction, the source files, the
    /// output folder, and a button that loads the files and imports them.
    /// </summary>
    public class ImporterWizardForm : XtraForm
    {
        private readonly Label introLabel = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly ListBox fileList = new ListBox { Dock = DockStyle.Fill };
        private readonly TextBox outputBox = new TextBox { Dock = DockStyle.Bottom };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };

        public ImporterWizardForm(ImporterController importerController)
        {
            ImporterController = importerController;
            Text = importerController.Get_Name() + " Import Wizard";
            Width = 600;
            Height = 400;
            var addFiles = new Button { Text = "Add Files..." };
            addFiles.Click += (s, e) => AddFiles();
            var output = new Button { Text = "Output Folder..." };
            output.Click += (s, e) => ChooseOutputFolder();
            var import = new Button { Text = "Import" };
            import.Click += (s, e) => Import();
            buttons.Controls.AddRange(new Control[] { addFiles, output, import });
            // Docking lays the controls out from last to first: the label takes the top, the
            // buttons the very bottom, the output box sits just above them, and the list fills
            // what remains.
            Controls.AddRange(new Control[] { fileList, outputBox, buttons, introLabel });
        }

        public ImporterController ImporterController { get; }

        public string FileFilter { get; set; }

        /// <summary>
        /// A new list is built on every read, so changing it leaves the list box untouched.
        /// </summary>
        public List<string> FileNames => fileList.Items.Cast<string>().ToList();

        public virtual void InitWizardController(bool showIntro)
        {
            introLabel.Text = ImporterController.Get_Description();
            // Until this runs, the label is visible but empty.
            introLabel.Visible = showIntro;
        }

        private void AddFiles()
        {
            using (var dialog = new OpenFileDialog { Filter = FileFilter, Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Names already listed are skipped by exact string comparison, so picking a
                    // file a second time keeps one entry.
                    fileList.Items.AddRange(dialog.FileNames.Where(f => !fileList.Items.Contains(f)).ToArray<object>());
                }
            }
        }

        private void ChooseOutputFolder()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    outputBox.Text = dialog.SelectedPath;
                }
            }
        }

        private void Import()
        {
            if (FileNames.Count == 0 || string.IsNullOrEmpty(outputBox.Text))
            {
                MessageBox.Show(this, "Choose the files to import and the output folder.", Text);
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                // The three calls run in this order; clearing first keeps documents from an
                // earlier run out of this import.
                ImporterController.ClearLoaded();
                ImporterController.LoadDocuments(FileNames, null, null, null);
                ImporterController.ImportLoaded(outputBox.Text, null, null);
                // Setting DialogResult closes the form when it is shown modally; after an
                // exception it stays open with the message shown instead.
                DialogResult = DialogResult.OK;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, Text);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
