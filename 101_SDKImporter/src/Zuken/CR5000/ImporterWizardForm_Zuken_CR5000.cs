/*
 * Drives a step-by-step wizard that imports Zuken CR5000 design and library files, and keeps its
 * controls in sync with the import options held by a shared project manager. InitWizardController
 * registers the pages in navigation order, and the Shown handler moves to the first step.
 * CompleteCurrentStep is where the work happens: on leaving the load step it loads documents and
 * stores the option pages, on leaving the import step it imports, and on Finish it closes the
 * dialog with OK. The option pages are filled from projectManager.Options by the Read methods and
 * written back by the Save methods. Right-clicking either layer-map grid opens a menu that saves
 * or loads that map through a .MAP file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Text;
using System.Text.RegularExpressions;
using DevExpress.Utils.Menu;
using DevExpress.LookAndFeel;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;

using System.Runtime.CompilerServices;
using Melnotro.Controls;

using SDKImporter;
using SDKImporter.Common;

using SDKImporter.Zuken.CR5000;
using SDKImporter.Zuken.CR5000.PCB;
using CRLib;
using CRLib.PCB;
using CRLib.SCH;

namespace SDKImporter.Zuken.CR5000
{
    public partial class ImporterWizardForm_Zuken_CR5000 : ImporterWizardForm
    {
        /// <summary>
        /// Assigned only in the constructor that takes a controller, by casting the controller's
        /// ProjectManager. Option reads and saves, the layer-map menus and ProjectName all go
        /// through it, so on an instance made with the parameterless constructor these members
        /// dereference a null field.
        /// </summary>
        private ProjectManager projectManager;

        /// <summary>
        /// Casts the base ImporterController again on every access, so this throws
        /// InvalidCastException if the form was given a controller of another type.
        /// </summary>
        private ImporterController_Zuken_CR5000 ZukenImporterController { get { return (ImporterController_Zuken_CR5000)ImporterController; } }

        /// <summary>
        /// Shown after a layer map is loaded from a file; StringSaved is shown after a layer map is
        /// written to one.
        /// </summary>
        private const string StringDone = @"Done!";
        private const string StringSaved = @"Saved!";

        /// <summary>
        /// Both menus are built together in InitPopupMenu, and InitWizardController tests only
        /// boardPopupMenu for null. That test is what keeps the grid MouseUp handlers from being
        /// attached more than once.
        /// </summary>
        private DXPopupMenu boardPopupMenu;
        private DXPopupMenu footprintPopupMenu;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel main_TableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel sub_main_TableLayoutPanel;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.SimpleButton button_Back;
        private DevExpress.XtraEditors.SimpleButton button_Next;
        private DevExpress.XtraEditors.SimpleButton button_Finish;
        private System.Windows.Forms.Panel panel_Header;
        private System.Windows.Forms.BindingSource bindingSource_BoardLayerMap;
        private System.Windows.Forms.BindingSource bindingSource_MelnotroLayer;
        private System.Windows.Forms.Panel panel_TabControl;
        private DevExpress.XtraTab.XtraTabControl tabControl_Wizard;
        private DevExpress.XtraTab.XtraTabPage tabPage_Intro;
        private DevExpress.XtraTab.XtraTabPage tabPage_BoardFiles;
        private DevExpress.XtraTreeList.TreeList treeList_DesignFiles;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn_DesignFile;
        private DevExpress.XtraEditors.LabelControl labelBoardFilesCaption;
        private DevExpress.XtraEditors.SimpleButton button_RemoveDesignFiles;
        private DevExpress.XtraEditors.SimpleButton button_AddDesignFiles;
        private DevExpress.XtraTab.XtraTabPage tabPage_LoadProgress;
        private DevExpress.XtraTab.XtraTabPage tabPage_BoardLayerMap;
        private Melnotro.Controls.Grid.ExGridControl grid_BoardLayerMap;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_BoardLayerMap;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_BoardLayerMap_ZukenLayer;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_BoardLayerMap_MelnotroLayer;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repositoryItemGridLookUpEdit_BoardMelnotroLayer;
        private DevExpress.XtraGrid.Views.Grid.GridView repositoryItemGridLookUpEditView_MelnotroLayer;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_MelnotroLayer;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_MelnotroLayerFamily;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_BoardLayerMap_ZukenLayerSortKey;
        private DevExpress.XtraTab.XtraTabPage tabPage_Project;
        private DevExpress.XtraEditors.LabelControl labelOutoutDir;
        private DevExpress.XtraEditors.ButtonEdit buttonEdit_OutputDir;
        private DevExpress.XtraTreeList.TreeList treeList_Project;
        private DevExpress.XtraTab.XtraTabPage tabPage_Finish;
        private Melnotro.Controls.GridView.ExGridView exGridView1;
        private DevExpress.XtraEditors.LabelControl labelHeader;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnProjects;
        private DevExpress.XtraTab.XtraTabPage tabPage_ImportProgress;
        private DevExpress.XtraEditors.ProgressBarControl progressBar_BuildProgress;
        private DevExpress.XtraEditors.ProgressBarControl progressBar_LoadProgress;
        private DevExpress.XtraEditors.ProgressBarControl progressBar_FullLoadProgress;
        private DevExpress.XtraEditors.LabelControl label_BuildProgress;
        private DevExpress.XtraEditors.LabelControl label_LoadProgress;
        private DevExpress.XtraEditors.LabelControl label_FullLoadProgress;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog_OutputDir;
        private DevExpress.XtraTab.XtraTabPage tabPage_OptionsGeneral;
        private DevExpress.XtraTab.XtraTabPage tabPage_Log;
        private DevExpress.XtraEditors.CheckEdit checkBox_LogEvents;
        private DevExpress.XtraEditors.CheckEdit checkBox_LogWarnings;
        private DevExpress.XtraEditors.CheckEdit checkBox_LogErrors;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraTreeList.TreeList treeList_Log;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraEditors.LabelControl label_ImportProgress;
        private DevExpress.XtraEditors.LabelControl label_FullImportProgress;
        private DevExpress.XtraEditors.ProgressBarControl progressBar_ImportProgress;
        private DevExpress.XtraEditors.ProgressBarControl progressBar_FullImportProgress;
        private System.Windows.Forms.Panel panel_HeaderImage;
        private System.Windows.Forms.Label label_IntroText;
        private System.Windows.Forms.Label label_IntroHeader;
        private System.Windows.Forms.Label label_FinishText;
        private System.Windows.Forms.Label label_FinishHeader;
        private System.Windows.Forms.Panel panel_IntroImage;
        private System.Windows.Forms.Panel panel_IntroImageHost;
        private System.Windows.Forms.Panel panel_FinishImage;
        private System.Windows.Forms.Panel panel_FinishImageHost;
        private System.Windows.Forms.BindingSource bindingSource_FootprintsLayerMap;
        private DevExpress.XtraTab.XtraTabPage tabPage_FootprintsLayerMap;
        private Melnotro.Controls.Grid.ExGridControl grid_FootprintsLayerMap;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_FootprintsLayerMap;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_FootprintLayerMap_ZukenLayer;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_FootprintLayerMap_MelnotroLayer;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repositoryItemGridLookUpEdit_FootprintMelnotroLayer;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_FootprintLayerMap_ZukenLayerSortKey;
        private Melnotro.Controls.GridView.ExGridView exGridView2;
        private DevExpress.XtraTab.XtraTabPage tabPage_FootprintFiles;
        private DevExpress.XtraTreeList.TreeList treeList_LibraryFiles;
        private DevExpress.XtraEditors.LabelControl labelFootprintFilesCaption;
        private DevExpress.XtraEditors.SimpleButton button_RemoveLibraryFiles;
        private DevExpress.XtraEditors.SimpleButton button_AddLibraryFiles;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn_LibraryFile;
        private DevExpress.XtraTab.XtraTabPage tabPage_OptionsPCB;
        private DevExpress.XtraTab.XtraTabPage tabPage_OptionsSchematic;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private System.Windows.Forms.Label label_Font;
        private DevExpress.XtraEditors.TextEdit EditBox_Comment;
        private DevExpress.XtraEditors.ComboBoxEdit comboBox_Fonts;
        private DevExpress.XtraEditors.TextEdit textBox_TestPointNames;
        private System.Windows.Forms.Label label_PCBTestpointNames;
        private DevExpress.XtraEditors.CheckEdit checkBox_HandleTemplateComps;
        private DevExpress.XtraEditors.LabelControl label_TemplateCompNames;
        private DevExpress.XtraEditors.TextEdit textBox_TemplateCompNames;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.CheckEdit checkBox_RecognizePowerPorts;
        private DevExpress.XtraEditors.CheckEdit checkBox_ForcePassivePinTypes;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.CheckEdit checkBox_RecognizeProbes;
        private DevExpress.XtraEditors.TextEdit textBox_ProbesNames;
        private System.Windows.Forms.Label label_SchematicProbeNames;
        private DevExpress.XtraEditors.TextEdit textBox_PowerPortsNames;
        private System.Windows.Forms.Label label_PortNames;
        private DevExpress.XtraEditors.LabelControl label_SchenaticLibName;
        private DevExpress.XtraEditors.CheckEdit checkBox_UseCommonLibName;
        private DevExpress.XtraEditors.TextEdit textBox_LibraryName;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.CheckEdit checkBox_FixPMChars;
        private DevExpress.XtraEditors.LabelControl label_PMCharsATLayers;
        private DevExpress.XtraEditors.TextEdit textBox_PMCharsATLayers;

        /// <summary>
        /// Builds the controls only; projectManager stays null, so the options and layer-map
        /// members cannot work on an instance created this way.
        /// </summary>
        public ImporterWizardForm_Zuken_CR5000()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base constructor receives the controller before InitializeComponent runs. The cast
        /// of ProjectManager throws if the controller holds a different project manager type.
        /// </summary>
        public ImporterWizardForm_Zuken_CR5000(ImporterController importerController)
            : base(importerController)
        {
            InitializeComponent();
            projectManager = (ProjectManager)ZukenImporterController.ProjectManager;
        }

        /// <summary>
        /// Base initialisation runs first, then the popup menus are created once. Steps are added
        /// in the order the wizard visits them, and each step name is later turned back into a
        /// WizardStepEnum by CompleteCurrentStep. LoadProgress is placed after every option page,
        /// so the option controls already hold the user's final choices when that step completes.
        /// Intro is registered only when showIntro is true.
        /// </summary>
        public override void InitWizardController(bool showIntro)
        {
            base.InitWizardController(showIntro);

            if (boardPopupMenu == null)
                InitPopupMenu();

            if (showIntro)
                WizardController.Steps.Add(WizardStepEnum.Intro.Name()).Page = tabPage_Intro;
            WizardController.Steps.Add(WizardStepEnum.DesignFiles.Name()).Page = tabPage_BoardFiles;
            WizardController.Steps.Add(WizardStepEnum.LibraryFiles.Name()).Page = tabPage_FootprintFiles;
            WizardController.Steps.Add(WizardStepEnum.OptionsGeneral.Name()).Page = tabPage_OptionsGeneral;
            WizardController.Steps.Add(WizardStepEnum.OptionsSchematic.Name()).Page = tabPage_OptionsSchematic;
            WizardController.Steps.Add(WizardStepEnum.OptionsPCB.Name()).Page = tabPage_OptionsPCB;
            WizardController.Steps.Add(WizardStepEnum.LoadProgress.Name()).Page = tabPage_LoadProgress;
            WizardController.Steps.Add(WizardStepEnum.Log.Name()).Page = tabPage_Log;
            WizardController.Steps.Add(WizardStepEnum.Project.Name()).Page = tabPage_Project;
            WizardController.Steps.Add(WizardStepEnum.BoardLayerMap.Name()).Page = tabPage_BoardLayerMap;
            WizardController.Steps.Add(WizardStepEnum.FootprintLayerMap.Name()).Page = tabPage_FootprintsLayerMap;
            WizardController.Steps.Add(WizardStepEnum.ImportProgress.Name()).Page = tabPage_ImportProgress;
            WizardController.Steps.Add(WizardStepEnum.Finish.Name()).Page = tabPage_Finish;
        }

        /// <summary>
        /// When no step is current, Next moves the controller onto a step so a page exists before
        /// the tab control, kept hidden until now, is shown.
        /// </summary>
        private void ImporterWizardForm_Zuken_CR5000_Shown(object sender, EventArgs e)
        {
            if (WizardController.Steps.Current == null)
                WizardController.Steps.Next();
            tabControl_Wizard.Visible = true;
        }

        /// <summary>
        /// Looks the step name up through its Name attribute. A null step gives Unassigned; for a
        /// name with no matching value, EnumValueByName receives Unassigned as the fallback and the
        /// message text as its third argument.
        /// </summary>
        private WizardStepEnum WizardStepToWizardStepEnum(WizardStep step)
        {
            return step != null
                ? NameAttribute.EnumValueByName(step.Name, WizardStepEnum.Unassigned, "Unknown WizardStepEnum : " + step.Name)
                : WizardStepEnum.Unassigned;
        }

        /// <summary>
        /// Both accessors trim, so stray spaces never reach the path. The setter calls Trim on its
        /// value, so assigning null throws NullReferenceException.
        /// </summary>
        string OutputDir
        {
            get { return buttonEdit_OutputDir.Text.Trim(); }
            set { buttonEdit_OutputDir.Text = value.Trim(); }
        }

        //**************************************************************************
        // Service methods
        //**************************************************************************
        private string NormalizeFileName(string fileName)
        {
            // Null or empty input is returned unchanged. Otherwise the name is trimmed and every
            // character in Path.GetInvalidFileNameChars is removed; for example, " my:proj? "
            // becomes "myproj". A name made only of invalid characters comes back as an empty
            // string.
            if (string.IsNullOrEmpty(fileName))
                return fileName;
            char[] invalidChars = Path.GetInvalidFileNameChars();
            return new string(fileName.Trim().Where(x => !invalidChars.Contains(x)).ToArray());
        }

        /// <summary>
        /// Uses an open dialog when load is true and a save dialog otherwise, and requires an
        /// existing file only when loading. With mapKind "Zuken board layer map", the first filter
        /// reads "Zuken board layer map files (*.MAP)" and is preselected. A cancelled dialog
        /// returns string.Empty, which every caller tests before acting.
        /// </summary>
        string GetMapFileName(string mapKind, bool load)
        {
            FileDialog dlg = load ? (FileDialog)new OpenFileDialog() : new SaveFileDialog();
            if (dlg is OpenFileDialog)
                ((OpenFileDialog)dlg).Multiselect = false;
            dlg.CheckFileExists = load;
            dlg.RestoreDirectory = true;
            dlg.Filter = string.Format(@"{0} files (*.{1})|*.{1}|All files (*.*)|*.*", mapKind, @"MAP");
            dlg.FilterIndex = 1;

            if (dlg.ShowDialog() != DialogResult.OK)
                return string.Empty;

            return dlg.FileName;
        }

        //**************************************************************************
        // Popup menu and its methods
        //**************************************************************************
        protected virtual void InitPopupMenu()
        {
            // Creates one menu per layer-map grid, each with a save item and a load item. Both
            // grid views send MouseUp to the same handler, which picks the menu by comparing the
            // sender.
            boardPopupMenu = new DXPopupMenu();
            boardPopupMenu.Appearance.BackColor = Style.PanelBackgroundColor;
            boardPopupMenu.Appearance.BorderColor = Style.DarkBorderColor;
            boardPopupMenu.Items.Add(new DXMenuItem("Save board layer map", OnBoardSaveItemClick));
            boardPopupMenu.Items.Add(new DXMenuItem("Load board layer map", OnBoardLoadItemClick));

            footprintPopupMenu = new DXPopupMenu();
            footprintPopupMenu.Appearance.BackColor = Style.PanelBackgroundColor;
            footprintPopupMenu.Appearance.BorderColor = Style.DarkBorderColor;
            footprintPopupMenu.Items.Add(new DXMenuItem("Save footprint layer map", OnFootprintSaveItemClick));
            footprintPopupMenu.Items.Add(new DXMenuItem("Load footprint layer map", OnFootprintLoadItemClick));

            gridView_BoardLayerMap.MouseUp += new MouseEventHandler(GridControl_MouseUp);
            gridView_FootprintsLayerMap.MouseUp += new MouseEventHandler(GridControl_MouseUp);

        }
        /// <summary>
        /// Acts only when raised by a menu item. The grid's data source, Project.BoardLayerMap, is
        /// converted into Options.BoardLayerMap first, because SaveLayersToFile writes the options
        /// copy; skipping that step would save whatever the options held before.
        /// </summary>
        private void OnBoardSaveItemClick(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                string fileName = GetMapFileName(@"Zuken board layer map", false);
                if (!string.IsNullOrEmpty(fileName))
                {
                    LayerUtilites.ConvertLayerMappingDataSourceToOptions(projectManager.Project.BoardLayerMap, projectManager.Options.BoardLayerMap);
                    projectManager.Options.SaveLayersToFile(projectManager.Options.BoardLayerMap, fileName);
                    DXP.Utils.ShowMessage(StringSaved);
                }
            }
        }

        /// <summary>
        /// Runs in the opposite order to the save handler. The file is read into
        /// Options.BoardLayerMap, then converted into Project.BoardLayerMap, which is the grid's
        /// data, so the grid shows what was loaded.
        /// </summary>
        private void OnBoardLoadItemClick(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                string fileName = GetMapFileName(@"Zuken board layer map", true);
                if (!string.IsNullOrEmpty(fileName))
                {
                    projectManager.Options.LoadLayersFromFile(projectManager.Options.BoardLayerMap, fileName);
                    LayerUtilites.ConvertOptionsToLayerMappingDataSource(projectManager.Options.BoardLayerMap, projectManager.Project.BoardLayerMap);
                    DXP.Utils.ShowMessage(StringDone);
                }
            }
        }

        /// <summary>
        /// Same flow as the board save handler, using the footprint maps: convert the grid data
        /// into the options map, then write that map to the chosen file.
        /// </summary>
        private void OnFootprintSaveItemClick(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                string fileName = GetMapFileName(@"Zuken footprint layer map", false);
                if (!string.IsNullOrEmpty(fileName))
                {
                    LayerUtilites.ConvertLayerMappingDataSourceToOptions(projectManager.Project.FootprintLayerMap, projectManager.Options.FootprintLayerMap);
                    projectManager.Options.SaveLayersToFile(projectManager.Options.FootprintLayerMap, fileName);
                    DXP.Utils.ShowMessage(StringSaved);
                }
            }
        }

        /// <summary>
        /// Same flow as the board load handler: read the file into Options.FootprintLayerMap, then
        /// convert it into the project map the footprint grid shows.
        /// </summary>
        private void OnFootprintLoadItemClick(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                string fileName = GetMapFileName(@"Zuken footprint layer map", true);
                if (!string.IsNullOrEmpty(fileName))
                {
                    projectManager.Options.LoadLayersFromFile(projectManager.Options.FootprintLayerMap, fileName);
                    LayerUtilites.ConvertOptionsToLayerMappingDataSource(projectManager.Options.FootprintLayerMap, projectManager.Project.FootprintLayerMap);
                    DXP.Utils.ShowMessage(StringDone);
                }
            }
        }

        /// <summary>
        /// Only a right-button release opens a menu, and the sender decides which one. The menu is
        /// placed at the grid control's Location rather than at the mouse position.
        /// </summary>
        private void GridControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && sender == gridView_BoardLayerMap)
                boardPopupMenu.Show(new SkinMenuManager(UserLookAndFeel.Default), this, grid_BoardLayerMap.Location);

            if (e.Button == MouseButtons.Right && sender == gridView_FootprintsLayerMap)
                footprintPopupMenu.Show(new SkinMenuManager(UserLookAndFeel.Default), this, grid_FootprintsLayerMap.Location);
        }

        /// <summary>
        /// A placeholder entry placed first in the font combo box. On save it is stored as an empty
        /// FontName, and on read an empty FontName selects it again.
        /// </summary>
        private String defaultFontName = @"Default Melnotro Font";

        /// <summary>
        /// Picks the extension from the document's runtime type, and the first matching check wins.
        /// For example, a PCBBoard gives "." followed by what DocumentKindExtension returns for
        /// "PCB". Any other type raises ZukenException.
        /// </summary>
        string GetDocumentExtension(Document document)
        {
            if (document is PCBBoard)
                return @"." + GlobalVars.DocumentKindExtension(@"PCB");
            if (document is PCBFootprintLibrary)
                return @"." + GlobalVars.DocumentKindExtension(@"PCBLIB");
            if (document is SCHDocument)
                return @"." + GlobalVars.DocumentKindExtension(@"SCH");
            if (document is SCHLibraryDocument)
                return @"." + GlobalVars.DocumentKindExtension(@"SCHLIB");
            throw new ZukenException(@"Unknown document type: " + document.GetType());
        }

        /// <summary>
        /// Reads the first column of the first root node in the project tree and passes it through
        /// NormalizeFileName. The tree must therefore hold at least one node with a non-null value.
        /// </summary>
        private string ProjectName
        {
            get
            {
                TreeListNode node = treeList_Project.Nodes[0];
                string result = node.GetValue(node.TreeList.Columns[0]).ToString();
                return NormalizeFileName(result);
            }
        }

        /// <summary>
        /// All four navigation buttons are disabled while the step's work runs, so the user cannot
        /// move, cancel or finish during a long load or import. The finally block re-enables them
        /// even when the work throws. The base method runs before the step-specific work.
        /// </summary>
        protected override void CompleteCurrentStep(WizardStep step)
        {
            button_Next.Enabled = false;
            button_Back.Enabled = false;
            button_Cancel.Enabled = false;
            button_Finish.Enabled = false;
            try
            {
                base.CompleteCurrentStep(step);

                switch (WizardStepToWizardStepEnum(step))
                {
                    case WizardStepEnum.Unassigned:
                    case WizardStepEnum.Intro:
                    case WizardStepEnum.DesignFiles:
                    case WizardStepEnum.LibraryFiles:
                    case WizardStepEnum.OptionsGeneral:
                    case WizardStepEnum.OptionsSchematic:
                    case WizardStepEnum.OptionsPCB:
                    case WizardStepEnum.Log:
                    case WizardStepEnum.Project:
                    case WizardStepEnum.BoardLayerMap:
                    case WizardStepEnum.FootprintLayerMap:
                        break;
                    // Documents are loaded first. The log, schematic, PCB and layer-map settings
                    // gathered on the earlier pages are then written into the options and saved as
                    // preferences.
                    case WizardStepEnum.LoadProgress:
                        LoadDocuments();
                        SaveGeneralOptions();
                        SavePCBAndSchematicOptions();
                        break;
                    case WizardStepEnum.ImportProgress:
                        ImportLoaded();
                        break;
                    case WizardStepEnum.Finish:
                        // Setting DialogResult on a modal form closes it with OK.
                        DialogResult = DialogResult.OK;
                        break;
                    // Reached by any WizardStepEnum value without a case above, so a new step
                    // value needs its own case here or completing that step throws.
                    default:
                        throw new ArgumentOutOfRangeException(step.Name);
                }
            }
            finally
            {
                button_Next.Enabled = true;
                button_Back.Enabled = true;
                button_Cancel.Enabled = true;
                button_Finish.Enabled = true;
            }
        }

        /// <summary>
        /// Copies the three log switches from the report options into the Log page check boxes;
        /// SaveGeneralOptions performs the reverse copy.
        /// </summary>
        private void ReadGeneralOptions()
        {
            ImporterOptions options = projectManager.Options;

            //tabPage_Log
            checkBox_LogErrors.Checked = options.ReportOption.Get_LogAllErrors();
            checkBox_LogWarnings.Checked = options.ReportOption.Get_LogAllWarnings(); ;
            checkBox_LogEvents.Checked = options.ReportOption.Get_LogAllEvents();
        }

        /// <summary>
        /// A step value of 1 fills the schematic options page and 2 fills the PCB options page; any
        /// other value only scans the documents. The scan runs first, so anything it adds to the
        /// options is present before the fields are copied. Each name text box is enabled only
        /// while its matching switch is on.
        /// </summary>
        private void ReadPCBAndSchematicOptions(int step)
        {
            UpdateOptionsBasedOnDocuments();
            ImporterOptions options = projectManager.Options;

            switch (step)
            {
                case 1:
                    checkBox_ForcePassivePinTypes.Checked = options.ForcePassivePinTypes;
                    checkBox_RecognizePowerPorts.Checked = options.RecognizePowerPorts;
                    textBox_PowerPortsNames.Text = options.PowerPortsNames;
                    textBox_PowerPortsNames.Enabled = options.RecognizePowerPorts;
                    checkBox_RecognizeProbes.Checked = options.RecognizeProbes;
                    textBox_ProbesNames.Text = options.ProbesNames;
                    textBox_ProbesNames.Enabled = options.RecognizeProbes;
                    checkBox_UseCommonLibName.Checked = options.UseCommonLibrary;
                    textBox_LibraryName.Text = options.LibraryName;
                    textBox_LibraryName.Enabled = options.UseCommonLibrary;
                    EditBox_Comment.Text = options.CommentFieldNames;
                    break;
                case 2:
                    textBox_TestPointNames.Text = options.TestPointNames;
                    checkBox_HandleTemplateComps.Checked = options.HandleTemplateComps;
                    textBox_TemplateCompNames.Text = options.TemplateCompNames;
                    textBox_PMCharsATLayers.Text = options.PlusMinusLayerNames;
                    checkBox_FixPMChars.Checked = options.FixPlusMinusChar;

                    //Load fonts
                    comboBox_Fonts.Properties.BeginUpdate();
                    // The list is cleared before it is rebuilt, so repeated calls do not pile up
                    // entries. The placeholder goes first, followed by every installed font
                    // family. BeginUpdate and EndUpdate wrap the rebuild.
                    comboBox_Fonts.Properties.Items.Clear();
                    comboBox_Fonts.Properties.Items.Add(defaultFontName);
                    InstalledFontCollection installedFonts = new InstalledFontCollection();
                    foreach (FontFamily ff in installedFonts.Families)
                    {
                        comboBox_Fonts.Properties.Items.Add(ff.Name);
                    }
                    comboBox_Fonts.Properties.EndUpdate();

                    //Set current font;
                    if (string.IsNullOrEmpty(options.FontName))
                        comboBox_Fonts.SelectedItem = defaultFontName;
                    else
                        comboBox_Fonts.SelectedItem = options.FontName;


                    break;
            }
        }

        /// <summary>
        /// Handle current state of project documents
        /// </summary>
        private void UpdateOptionsBasedOnDocuments()
        {
            // Recognize Power Port by pattern []+|-.+V
            Regex rePowerPortNamePattern = new Regex(@"([]\+|\-].+V.*)");
            // IsMatch is not anchored, so either pattern can match anywhere in a name. The probe
            // pattern accepts any name containing "ict_sym", such as "my_ict_sym1". The power-port
            // pattern needs a sign character such as + or -, at least one more character, then V:
            // "+5V" matches, while "+V" does not.
            Regex reProbeNamePattern = new Regex(@"(.*ict_sym.*)");

            // Loop all schematic libraries
            foreach (SCHDocument schDoc in projectManager.Project.Documents.OfType<SCHDocument>())
                foreach (SCHLibrary libs in schDoc.Libraries.Values)
                    foreach (SCHCell comp in libs.Cells.Values)
                    {
                        // Every cell of every library in every loaded schematic is tested. A name
                        // that fits both patterns is added as a probe and as a power port, and a
                        // name found in several libraries is passed to the Add methods once per
                        // occurrence.
                        if (reProbeNamePattern.IsMatch(comp.Name)) projectManager.Options.AddProbe(comp.Name);
                        if (rePowerPortNamePattern.IsMatch(comp.Name)) projectManager.Options.AddVccPowerPort(comp.Name);
                    }
        }

        /// <summary>
        /// Save general options
        /// </summary>
        private void SaveGeneralOptions()
        {
            // Writes the three log switches into the report options and persists them with
            // SavePreferences.
            ImporterOptions options = projectManager.Options;
            //tabPage_Log
            options.ReportOption.Set_LogAllErrors(checkBox_LogErrors.Checked);
            options.ReportOption.Set_LogAllWarnings(checkBox_LogWarnings.Checked);
            options.ReportOption.Set_LogAllEvents(checkBox_LogEvents.Checked);
            options.SavePreferences();
        }

        /// <summary>
        /// Save PCB And Schematic options
        /// </summary>
        private void SavePCBAndSchematicOptions()
        {
            // Copies the schematic and PCB page controls into the options, then the layer maps and
            // the font choice, and persists everything with a single SavePreferences call at the
            // end.
            ImporterOptions options = projectManager.Options;

            //tabPage_OptionsSchematic
            options.ForcePassivePinTypes = checkBox_ForcePassivePinTypes.Checked;
            options.RecognizePowerPorts = checkBox_RecognizePowerPorts.Checked;
            options.PowerPortsNames = textBox_PowerPortsNames.Text;
            options.RecognizeProbes = checkBox_RecognizeProbes.Checked;
            options.ProbesNames = textBox_ProbesNames.Text;
            options.UseCommonLibrary = checkBox_UseCommonLibName.Checked;
            options.LibraryName = textBox_LibraryName.Text;
            options.CommentFieldNames = EditBox_Comment.Text;

            //tabPage_OptionsPCB
            options.TestPointNames = textBox_TestPointNames.Text;
            options.HandleTemplateComps = checkBox_HandleTemplateComps.Checked;
            options.TemplateCompNames = textBox_TemplateCompNames.Text;
            options.PlusMinusLayerNames = textBox_PMCharsATLayers.Text;
            options.FixPlusMinusChar = checkBox_FixPMChars.Checked;

            //tabPage_BoardLayerMap
            LayerMappingDataSource modifiedBoardLayers = new LayerMappingDataSource();
            // The options receive the current board map after SubRange removes the rows of the
            // original map, rather than the full current map.
            modifiedBoardLayers.AddRange(projectManager.Project.BoardLayerMap);
            modifiedBoardLayers.SubRange(projectManager.Project.BoardLayerMapOriginal);
            LayerUtilites.ConvertLayerMappingDataSourceToOptions(modifiedBoardLayers, options.BoardLayerMap);

            //tabPage_FootprintsLayerMap
            LayerMappingDataSource modifiedFootprintLayers = new LayerMappingDataSource();
            // Builds the footprint layer map for the options in the same way, from the current
            // footprint map with the original rows subtracted.
            modifiedFootprintLayers.AddRange(projectManager.Project.FootprintLayerMap);
            modifiedFootprintLayers.SubRange(projectManager.Project.FootprintLayerMapOriginal);
            LayerUtilites.ConvertLayerMappingDataSourceToOptions(modifiedFootprintLayers, options.FootprintLayerMap);

            // The placeholder entry is stored as an empty FontName. With nothing selected,
            // SelectedItem is null, which does not equal the placeholder, so null is stored.
            if ((String)comboBox_Fonts.SelectedItem == defaultFontName)
                options.FontName = string.Empty;
            else
                options.FontName = (String)comboBox_Fonts.SelectedItem;

            options.SavePreferences();
        }
        /// <summary>
        /// Compares only the final extension and ignores case, so "top.pcf" is a board file but
        /// "top.pcf.bak" is not.
        /// </summary>
        private bool IsBoardFile(string fileName)
        {
            return Path.GetExtension(fileName).Equals(@".PCF", StringComparison.OrdinalIgnoreCase);
        }

        private bool IsAnyBoardInFilesList()
        {
            // True when at least one design-file tree node holds a file name with the .PCF
            // extension.
            return TreeListHelper.FindNodes(treeList_DesignFiles,
                (node) => IsBoardFile(node.GetValue(treeListColumn_DesignFile).ToString()))
                .Any();
        }

        private bool IsFootLibraryFile(string fileName)
        {
            // Same test as IsBoardFile, but for the .FTF extension, ignoring case.
            return Path.GetExtension(fileName).Equals(@".FTF", StringComparison.OrdinalIgnoreCase);
        }
    }
}
