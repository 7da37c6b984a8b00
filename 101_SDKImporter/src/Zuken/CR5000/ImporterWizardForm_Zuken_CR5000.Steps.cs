/*
 * Drives the wizard's pages. On each page change it reads the options or rebinds the data that the
 * new page shows, and the Back, Next and Finish buttons move through WizardController's steps
 * inside one error guard. The file pages collect paths that LoadDocuments hands to the Zuken
 * controller; loading fills projectManager.Project, which the project and layer-map pages then
 * show. ImportLoaded renames the project's documents before they are written under OutputDir and
 * ProjectName, and ProgressStatus lets the controllers drive this form's labels and progress bars.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using PCB;

namespace SDKImporter.Zuken.CR5000
{
    // The form's steps: what each page shows when it opens, the buttons, and the load and import it starts.
    public partial class ImporterWizardForm_Zuken_CR5000
    {
        protected override void OnStepChanging(StepChangingEventArgs e)
        {
            // The base runs first, then the switch keys on the page about to open, so each page is
            // filled just before it shows.
            base.OnStepChanging(e);

            switch (WizardStepToWizardStepEnum(e.NewStep))
            {
                case WizardStepEnum.OptionsGeneral:
                    ReadGeneralOptions();
                    break;
                case WizardStepEnum.OptionsSchematic:
                    // One reader serves both option pages, and the argument tells them apart.
                    ReadPCBAndSchematicOptions(1);
                    break;
                case WizardStepEnum.OptionsPCB:
                    ReadPCBAndSchematicOptions(2);
                    break;
                case WizardStepEnum.Project:
                    ShowProject();
                    break;
                case WizardStepEnum.BoardLayerMap:
                    // This is rebound on every visit because ProjectManager.Clear replaces the
                    // Project, and a binding made earlier would keep the old project's map.
                    bindingSource_BoardLayerMap.DataSource = projectManager.Project.BoardLayerMap;
                    break;
                case WizardStepEnum.FootprintLayerMap:
                    bindingSource_FootprintsLayerMap.DataSource = projectManager.Project.FootprintLayerMap;
                    break;
            }
        }

        private void button_Next_Click(object sender, EventArgs e)
        {
            RunStep(() => WizardController.Steps.Next());
        }

        private void button_Back_Click(object sender, EventArgs e)
        {
            RunStep(() => WizardController.Steps.Back());
        }

        private void button_Finish_Click(object sender, EventArgs e)
        {
            RunStep(() => CompleteCurrentStep(WizardController.Steps.Current));
        }

        /// <summary>
        /// A step that fails keeps the wizard on its page and shows why.
        /// </summary>
        private void RunStep(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // Any exception type is caught, and only its message is shown, captioned with the
                // form's title.
                DXP.Utils.ShowError(ex.Message, Text);
            }
        }

        private void button_AddDesignFiles_Click(object sender, EventArgs e)
        {
            AddFiles(treeList_DesignFiles, ImporterController_Zuken_CR5000.SourceFileExtBoard);
        }

        private void button_AddLibraryFiles_Click(object sender, EventArgs e)
        {
            AddFiles(treeList_LibraryFiles, ImporterController_Zuken_CR5000.SourceFileExtFootprintLibrary);
        }

        private void AddFiles(TreeList treeList, string extension)
        {
            // The extension fills both {0} slots, so an extension ext gives "Zuken files
            // (*.ext)|*.ext" followed by an all-files entry.
            using (var dialog = new OpenFileDialog { Multiselect = true, Filter = string.Format(@"Zuken files (*.{0})|*.{0}|All files (*.*)|*.*", extension) })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Each chosen file becomes a root node. Nothing checks for duplicates, so a
                    // file picked twice is listed twice, and a cancelled dialog adds nothing.
                    foreach (string fileName in dialog.FileNames)
                        treeList.AppendNode(new object[] { fileName }, null);
                }
            }
        }

        private static IEnumerable<string> FileNames(TreeList treeList, TreeListColumn column)
        {
            // Only root nodes are read, which is where AddFiles puts them. The sequence is lazy
            // and is read when the caller enumerates it.
            return treeList.Nodes.Select(node => node.GetValue(column).ToString());
        }

        private void LoadDocuments()
        {
            // Design files come first, then libraries, each in list order.
            List<string> fileNames = FileNames(treeList_DesignFiles, treeListColumn_DesignFile)
                .Concat(FileNames(treeList_LibraryFiles, treeListColumn_LibraryFile)).ToList();
            // The earlier load is cleared first, so a repeated load starts over instead of adding
            // to what an earlier pass loaded.
            ZukenImporterController.ClearLoaded();
            ZukenImporterController.LoadDocuments(fileNames,
                new ProgressStatus(label_FullLoadProgress, progressBar_FullLoadProgress),
                new ProgressStatus(label_LoadProgress, progressBar_LoadProgress),
                new ProgressStatus(label_BuildProgress, progressBar_BuildProgress));
        }

        /// <summary>
        /// The project's node, named as it is imported, with its documents under it.
        /// </summary>
        private void ShowProject()
        {
            // The tree is cleared so that returning to this page rebuilds it instead of appending
            // a second copy.
            treeList_Project.Nodes.Clear();
            var root = treeList_Project.AppendNode(new object[] { projectManager.Project.Name }, null);
            foreach (Document document in projectManager.Project.Documents)
                treeList_Project.AppendNode(new object[] { document.Name }, root);
            root.Expand();
        }

        /// <summary>
        /// Each document is written under its file's name with its Melnotro extension, into a
        /// folder named for the project in the output folder.
        /// </summary>
        private void ImportLoaded()
        {
            // For a FileName of C:\in\board.pcb, the name becomes NormalizeFileName("board")
            // followed by GetDocumentExtension's result, so the folder and the old extension are
            // dropped.
            foreach (Document document in projectManager.Project.Documents)
                document.Name = NormalizeFileName(Path.GetFileNameWithoutExtension(document.FileName)) + GetDocumentExtension(document);
            ZukenImporterController.ImportLoaded(Path.Combine(OutputDir, ProjectName),
                new ProgressStatus(label_FullImportProgress, progressBar_FullImportProgress),
                new ProgressStatus(label_ImportProgress, progressBar_ImportProgress));
        }

        /// <summary>
        /// A page's status line and progress bar.
        /// </summary>
        private class ProgressStatus : IHandler_Status
        {
            private readonly LabelControl label;
            private readonly ProgressBarControl progressBar;

            public ProgressStatus(LabelControl label, ProgressBarControl progressBar)
            {
                this.label = label;
                this.progressBar = progressBar;
            }

            public void SetState_StatusText1(string text) { label.Text = text; }
            public void PercentClear() { progressBar.Value = 0; }
            public void PercentBegin(int total) { progressBar.Maximum = total; progressBar.Value = 0; }
            /// <summary>
            /// The value is clamped so a surplus increment stops at the end: with Maximum 3 and
            /// Value 3, PercentInc(1) leaves 3.
            /// </summary>
            public void PercentInc(int count) { progressBar.Value = Math.Min(progressBar.Maximum, progressBar.Value + count); }
            public void PercentEnd() { progressBar.Value = progressBar.Maximum; }
        }
    }
}
