using System.Drawing;
using System.Windows.Forms;

namespace SDKImporter.Zuken.CR5000
{
    // The form's designer half: its controls, one tab page a wizard step, in their plainest layout.
    public partial class ImporterWizardForm_Zuken_CR5000
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            button_Cancel = new DevExpress.XtraEditors.SimpleButton { Text = "Cancel" };
            button_Back = new DevExpress.XtraEditors.SimpleButton { Text = "< Back" };
            button_Next = new DevExpress.XtraEditors.SimpleButton { Text = "Next >" };
            button_Finish = new DevExpress.XtraEditors.SimpleButton { Text = "Finish" };
            tabControl_Wizard = new DevExpress.XtraTab.XtraTabControl { Dock = DockStyle.Fill, Visible = false, Appearance = TabAppearance.FlatButtons, ItemSize = new Size(0, 1), SizeMode = TabSizeMode.Fixed };
            tabPage_Intro = new DevExpress.XtraTab.XtraTabPage();
            tabPage_BoardFiles = new DevExpress.XtraTab.XtraTabPage();
            tabPage_FootprintFiles = new DevExpress.XtraTab.XtraTabPage();
            tabPage_OptionsGeneral = new DevExpress.XtraTab.XtraTabPage();
            tabPage_OptionsSchematic = new DevExpress.XtraTab.XtraTabPage();
            tabPage_OptionsPCB = new DevExpress.XtraTab.XtraTabPage();
            tabPage_LoadProgress = new DevExpress.XtraTab.XtraTabPage();
            tabPage_Log = new DevExpress.XtraTab.XtraTabPage();
            tabPage_Project = new DevExpress.XtraTab.XtraTabPage();
            tabPage_BoardLayerMap = new DevExpress.XtraTab.XtraTabPage();
            tabPage_FootprintsLayerMap = new DevExpress.XtraTab.XtraTabPage();
            tabPage_ImportProgress = new DevExpress.XtraTab.XtraTabPage();
            tabPage_Finish = new DevExpress.XtraTab.XtraTabPage();

            label_IntroHeader = new Label { AutoSize = true, Text = "Zuken CR-5000 Import Wizard" };
            label_IntroText = new Label { AutoSize = true, Text = "This wizard imports Zuken CR-5000 boards and footprint libraries." };
            labelBoardFilesCaption = new DevExpress.XtraEditors.LabelControl { AutoSize = true, Text = "Design files:" };
            treeListColumn_DesignFile = new DevExpress.XtraTreeList.Columns.TreeListColumn { Caption = "File" };
            treeList_DesignFiles = new DevExpress.XtraTreeList.TreeList { Width = 560, Height = 220 };
            treeList_DesignFiles.Columns.Add(treeListColumn_DesignFile);
            button_AddDesignFiles = new DevExpress.XtraEditors.SimpleButton { Text = "Add..." };
            button_RemoveDesignFiles = new DevExpress.XtraEditors.SimpleButton { Text = "Remove" };
            labelFootprintFilesCaption = new DevExpress.XtraEditors.LabelControl { AutoSize = true, Text = "Footprint library files:" };
            treeListColumn_LibraryFile = new DevExpress.XtraTreeList.Columns.TreeListColumn { Caption = "File" };
            treeList_LibraryFiles = new DevExpress.XtraTreeList.TreeList { Width = 560, Height = 220 };
            treeList_LibraryFiles.Columns.Add(treeListColumn_LibraryFile);
            button_AddLibraryFiles = new DevExpress.XtraEditors.SimpleButton { Text = "Add..." };
            button_RemoveLibraryFiles = new DevExpress.XtraEditors.SimpleButton { Text = "Remove" };

            labelControl1 = new DevExpress.XtraEditors.LabelControl { AutoSize = true, Text = "Log:" };
            checkBox_LogErrors = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Log all errors" };
            checkBox_LogWarnings = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Log all warnings" };
            checkBox_LogEvents = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Log all events" };

            checkBox_ForcePassivePinTypes = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Force passive pin types" };
            checkBox_RecognizePowerPorts = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Recognize power ports" };
            label_PortNames = new Label { AutoSize = true, Text = "Power port names:" };
            textBox_PowerPortsNames = new DevExpress.XtraEditors.TextEdit { Width = 400 };
            checkBox_RecognizeProbes = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Recognize probes" };
            label_SchematicProbeNames = new Label { AutoSize = true, Text = "Probe names:" };
            textBox_ProbesNames = new DevExpress.XtraEditors.TextEdit { Width = 400 };
            checkBox_UseCommonLibName = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Use a common library" };
            label_SchenaticLibName = new DevExpress.XtraEditors.LabelControl { AutoSize = true, Text = "Library name:" };
            textBox_LibraryName = new DevExpress.XtraEditors.TextEdit { Width = 400 };
            labelControl6 = new DevExpress.XtraEditors.LabelControl { AutoSize = true, Text = "Comment field names:" };
            EditBox_Comment = new DevExpress.XtraEditors.TextEdit { Width = 400 };
            checkBox_RecognizePowerPorts.CheckedChanged += (sender, e) => textBox_PowerPortsNames.Enabled = checkBox_RecognizePowerPorts.Checked;
            checkBox_RecognizeProbes.CheckedChanged += (sender, e) => textBox_ProbesNames.Enabled = checkBox_RecognizeProbes.Checked;
            checkBox_UseCommonLibName.CheckedChanged += (sender, e) => textBox_LibraryName.Enabled = checkBox_UseCommonLibName.Checked;

            label_PCBTestpointNames = new Label { AutoSize = true, Text = "Test point names:" };
            textBox_TestPointNames = new DevExpress.XtraEditors.TextEdit { Width = 400 };
            checkBox_HandleTemplateComps = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Handle template components" };
            label_TemplateCompNames = new DevExpress.XtraEditors.LabelControl { AutoSize = true, Text = "Template component names:" };
            textBox_TemplateCompNames = new DevExpress.XtraEditors.TextEdit { Width = 400 };
            checkBox_FixPMChars = new DevExpress.XtraEditors.CheckEdit { AutoSize = true, Text = "Fix plus/minus characters" };
            label_PMCharsATLayers = new DevExpress.XtraEditors.LabelControl { AutoSize = true, Text = "On layers:" };
            textBox_PMCharsATLayers = new DevExpress.XtraEditors.TextEdit { Width = 400 };
            label_Font = new Label { AutoSize = true, Text = "Font:" };
            comboBox_Fonts = new DevExpress.XtraEditors.ComboBoxEdit { Width = 400, DropDownStyle = ComboBoxStyle.DropDownList };

            label_FullLoadProgress = new DevExpress.XtraEditors.LabelControl { AutoSize = true };
            progressBar_FullLoadProgress = new DevExpress.XtraEditors.ProgressBarControl { Width = 560 };
            label_LoadProgress = new DevExpress.XtraEditors.LabelControl { AutoSize = true };
            progressBar_LoadProgress = new DevExpress.XtraEditors.ProgressBarControl { Width = 560 };
            label_BuildProgress = new DevExpress.XtraEditors.LabelControl { AutoSize = true };
            progressBar_BuildProgress = new DevExpress.XtraEditors.ProgressBarControl { Width = 560 };

            treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn { Caption = "Message" };
            treeList_Log = new DevExpress.XtraTreeList.TreeList { Width = 560, Height = 280 };
            treeList_Log.Columns.Add(treeListColumn1);

            labelOutoutDir = new DevExpress.XtraEditors.LabelControl { AutoSize = true, Text = "Output folder:" };
            buttonEdit_OutputDir = new DevExpress.XtraEditors.ButtonEdit { Width = 560 };
            treeListColumnProjects = new DevExpress.XtraTreeList.Columns.TreeListColumn { Caption = "Project" };
            treeList_Project = new DevExpress.XtraTreeList.TreeList { Width = 560, Height = 240 };
            treeList_Project.Columns.Add(treeListColumnProjects);

            bindingSource_BoardLayerMap = new BindingSource(components);
            gridView_BoardLayerMap = new DevExpress.XtraGrid.Views.Grid.GridView();
            grid_BoardLayerMap = new Melnotro.Controls.Grid.ExGridControl { Dock = DockStyle.Fill, DataSource = bindingSource_BoardLayerMap, MainView = gridView_BoardLayerMap };
            bindingSource_FootprintsLayerMap = new BindingSource(components);
            gridView_FootprintsLayerMap = new DevExpress.XtraGrid.Views.Grid.GridView();
            grid_FootprintsLayerMap = new Melnotro.Controls.Grid.ExGridControl { Dock = DockStyle.Fill, DataSource = bindingSource_FootprintsLayerMap, MainView = gridView_FootprintsLayerMap };

            label_ImportProgress = new DevExpress.XtraEditors.LabelControl { AutoSize = true };
            progressBar_ImportProgress = new DevExpress.XtraEditors.ProgressBarControl { Width = 560 };
            label_FullImportProgress = new DevExpress.XtraEditors.LabelControl { AutoSize = true };
            progressBar_FullImportProgress = new DevExpress.XtraEditors.ProgressBarControl { Width = 560 };

            label_FinishHeader = new Label { AutoSize = true, Text = "Import finished" };
            label_FinishText = new Label { AutoSize = true, Text = "Click Finish to close the wizard." };
            folderBrowserDialog_OutputDir = new FolderBrowserDialog();

            FillPage(tabPage_Intro, label_IntroHeader, label_IntroText);
            FillPage(tabPage_BoardFiles, labelBoardFilesCaption, treeList_DesignFiles, button_AddDesignFiles, button_RemoveDesignFiles);
            FillPage(tabPage_FootprintFiles, labelFootprintFilesCaption, treeList_LibraryFiles, button_AddLibraryFiles, button_RemoveLibraryFiles);
            FillPage(tabPage_OptionsGeneral, labelControl1, checkBox_LogErrors, checkBox_LogWarnings, checkBox_LogEvents);
            FillPage(tabPage_OptionsSchematic, checkBox_ForcePassivePinTypes, checkBox_RecognizePowerPorts, label_PortNames, textBox_PowerPortsNames,
                checkBox_RecognizeProbes, label_SchematicProbeNames, textBox_ProbesNames, checkBox_UseCommonLibName, label_SchenaticLibName, textBox_LibraryName,
                labelControl6, EditBox_Comment);
            FillPage(tabPage_OptionsPCB, label_PCBTestpointNames, textBox_TestPointNames, checkBox_HandleTemplateComps, label_TemplateCompNames, textBox_TemplateCompNames,
                checkBox_FixPMChars, label_PMCharsATLayers, textBox_PMCharsATLayers, label_Font, comboBox_Fonts);
            FillPage(tabPage_LoadProgress, label_FullLoadProgress, progressBar_FullLoadProgress, label_LoadProgress, progressBar_LoadProgress, label_BuildProgress, progressBar_BuildProgress);
            FillPage(tabPage_Log, treeList_Log);
            FillPage(tabPage_Project, labelOutoutDir, buttonEdit_OutputDir, treeList_Project);
            tabPage_BoardLayerMap.Controls.Add(grid_BoardLayerMap);
            tabPage_FootprintsLayerMap.Controls.Add(grid_FootprintsLayerMap);
            FillPage(tabPage_ImportProgress, label_FullImportProgress, progressBar_FullImportProgress, label_ImportProgress, progressBar_ImportProgress);
            FillPage(tabPage_Finish, label_FinishHeader, label_FinishText);
            tabControl_Wizard.TabPages.AddRange(new TabPage[] { tabPage_Intro, tabPage_BoardFiles, tabPage_FootprintFiles, tabPage_OptionsGeneral, tabPage_OptionsSchematic,
                tabPage_OptionsPCB, tabPage_LoadProgress, tabPage_Log, tabPage_Project, tabPage_BoardLayerMap, tabPage_FootprintsLayerMap, tabPage_ImportProgress, tabPage_Finish });

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { button_Cancel, button_Finish, button_Next, button_Back });
            button_Back.Click += button_Back_Click;
            button_Next.Click += button_Next_Click;
            button_Finish.Click += button_Finish_Click;
            button_Cancel.Click += (sender, e) => DialogResult = DialogResult.Cancel;
            button_AddDesignFiles.Click += button_AddDesignFiles_Click;
            button_RemoveDesignFiles.Click += (sender, e) => treeList_DesignFiles.DeleteNode(treeList_DesignFiles.FocusedNode);
            button_AddLibraryFiles.Click += button_AddLibraryFiles_Click;
            button_RemoveLibraryFiles.Click += (sender, e) => treeList_LibraryFiles.DeleteNode(treeList_LibraryFiles.FocusedNode);

            Text = "Zuken CR-5000 Import Wizard";
            ClientSize = new Size(600, 440);
            Controls.Add(tabControl_Wizard);
            Controls.Add(buttons);
            Shown += ImporterWizardForm_Zuken_CR5000_Shown;
        }

        private static void FillPage(TabPage page, params Control[] controls)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            panel.Controls.AddRange(controls);
            page.Controls.Add(panel);
        }
    }
}
