/*
 * Backs a Gerber output settings dialog by keeping a local copy of each setting that is loaded
 * from the repository in the constructor and written back through SetAndRun whenever a property
 * changes. Measure unit, format list and selected format index are linked: changing the unit
 * pushes it to the repository and rebuilds the format list, and the selected index is stored as a
 * number of decimals. Plot and mirror commands switch a whole column of layer rows in TreeViewData
 * and then refresh the category rows. Derived classes fill the tree by overriding
 * RePopulateTreeViewData, which runs whenever OutputFormat is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Melnotro.Common.Dialogs.Common.Enums;
using Melnotro.Common.Dialogs.FabricationDialog.Infrastructure;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.Common.Dialogs.FabricationDialog.ViewModels;
using Melnotro.Common.Dialogs.Common.Infrastructure;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.Classes;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;
using Microsoft.Win32;
using RT_PCB;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    /// <summary>
    /// T is the settings model type, and the repository type is fixed to IGerberSettingsRepository,
    /// which every property setter and command below calls into.
    /// </summary>
    public abstract class GerberSettingsViewModelBase<T> : BaseSettingsViewModel<T, IGerberSettingsRepository>
        where T : GerberSettingsBase
    {
        public Visibility AddCustomLayerButtonVisibility { get; set; } = Visibility.Collapsed;

        public GerberSettingsViewModelBase(T model, IGerberSettingsRepository repository, IGerberSettingsViewModelFactory factory)
            : base(model, repository, factory)
        {
            // The null check is on the Repository property, which is set by the base constructor;
            // the constructor's remaining reads would all fail on a null repository.
            if (Repository == null)
            {
                throw new ArgumentException(nameof(repository));
            }

            // Any repository unit other than Eunit_Mils is treated as millimetres here.
            MeasureUnit = Repository.GetUnits() == TUnit.Eunit_Mils ? Units.Mils : Units.Millimeters;
            // Passing true makes the selected index come from the repository's stored number of
            // decimals rather than from the current index.
            PopulateFormatsSource(true);

            ApertureTolerancePlus = Repository.GetApertureTolerancePlus();
            ApertureToleranceMinus = Repository.GetApertureToleranceMinus();

            IncludeUnconnectedMidLayer = Repository.GetIncludeUnconnectedMidLayerPads();

            PlotterType = Repository.GetSorted() ? PlotterType.Vector : PlotterType.Raster;

            OptimizeChangeLocationCommands = Repository.GetOptimizeChangelocationCommands();

            // These three are assigned to their backing fields, so loading them does not run their
            // setters or write the values back to the repository.
            generateGrcRules = Repository.GetGenerateGRCRules();
            generateReports = Repository.GetGenerateReports();
            mergeRegionsAndPads = Repository.GetMergeRegionsAndPads();
        }

        /// <summary>
        /// The description comes from the DescriptionAttribute on the named enum member, and is
        /// empty if there is none. A value that matches no named member makes First throw, because
        /// GetMember returns an empty array.
        /// </summary>
        public static string GetDescription(Enum enumValue)
        {
            return enumValue.GetType().GetMember(enumValue.ToString()).First().GetCustomAttribute<DescriptionAttribute>()?.Description ?? String.Empty;
        }

        /// <summary>
        /// With true, the selected index is recomputed from the repository's decimals. With false,
        /// the current index is restored after the list is replaced, so the same list position is
        /// kept under the new unit.
        /// </summary>
        public void PopulateFormatsSource(bool allowUpdateSelectedFormatIndex)
        {
            // The list holds the descriptions of ResolutionFormats values, filtered by whether
            // they contain "mm" or "mil" to match the current unit. Values with no description
            // give an empty string and are dropped.
            var allFormatsList = Enum.GetValues(typeof(ResolutionFormats)).Cast<ResolutionFormats>().Select(v => GetDescription(v)).Where(desc => desc.Contains(MeasureUnit == Units.Millimeters ? "mm" : "mil"));
            
            int currentSelectedFormatIndex = -1;
            if (!allowUpdateSelectedFormatIndex)
            {
                // The index is captured before FormatsSource is replaced so it can be written back
                // afterwards, whatever replacing the list does to the selection.
                currentSelectedFormatIndex = SelectedFormatIndex;
            }

            FormatsSource = new List<string>(allFormatsList);

            if (allowUpdateSelectedFormatIndex)
            {
                SelectedFormatIndex = ConvertNumberOfDecimalsToResolutionFormatsIndex(Repository.GetNumberOfDecimals());
            }
            else
            {
                // Writing the index runs its setter, which stores decimals under the new unit. For
                // example, index 1 kept while switching from mils to millimetres changes the
                // stored decimals from 4 to 3.
                SelectedFormatIndex = currentSelectedFormatIndex;
            }
        }

        /// <summary>
        /// With forwad true, a number of decimals becomes a list index; with false, an index
        /// becomes decimals. The offset is 2 for millimetres and 3 for mils, so 4 decimals gives
        /// index 2 in millimetres and index 1 in mils, and the reverse adds the offset back. The
        /// result is not clamped to the list's range.
        /// </summary>
        protected int ConvertNumberOfDecimalsToResolutionFormatsIndex(int convertedValue, bool forwad = true)
        {
            if (forwad)
            {
                if (MeasureUnit == Units.Millimeters)
                {
                    return convertedValue - 2;
                }

                return convertedValue - 3;
            }

            if (MeasureUnit == Units.Millimeters)
            {
                return convertedValue + 2;
            }

            return convertedValue + 3;
        }

        #region Commands

        private SimpleCommand addCustomLayerCommand;
        public ICommand AddCustomLayerCommand
        {
            get
            {
                // Each command is created on first access and the same instance is returned
                // afterwards.
                return addCustomLayerCommand ?? (addCustomLayerCommand = new SimpleCommand(AddCustomLayer));
            }
        }

        private SimpleCommand plotLayersAllOnCommand;
        public ICommand PlotLayersAllOnCommand
        {
            get
            {
                return plotLayersAllOnCommand ?? (plotLayersAllOnCommand = new SimpleCommand(PlotLayersAllOn));
            }
        }

        /// <summary>
        /// This turns on the plot column for every layer row, then recomputes category rows from
        /// their layers.
        /// </summary>
        private void PlotLayersAllOn()
        {
            // The number of additional columns is needed because CalcPlotColumnIndex and
            // CalcMirrorColumnIndex derive the target column's position from it.
            var customFieldsCount = Repository.GetAdditionalColumns().Count();
            // The two flags select the mode: (true, false) turns all on, (false, false) turns all
            // off and (false, true) turns on only used layers. The six plot and mirror methods
            // differ only in these flags and in the column index.
            TreeListDataHelper.ManageLayers(Repository, TreeViewData, true, false, TreeListDataHelper.CalcPlotColumnIndex(customFieldsCount));
            // Whether the mirror button is visible is passed on, so the category refresh takes the
            // mirror column into account only when it is shown.
            TreeListDataHelper.UpdateCategoriesState(MirrorLayersButtonVisibility == Visibility.Visible, TreeViewData, customFieldsCount);
        }

        private SimpleCommand plotLayersAllOffCommand;
        public ICommand PlotLayersAllOffCommand
        {
            get
            {
                return plotLayersAllOffCommand ?? (plotLayersAllOffCommand = new SimpleCommand(PlotLayersAllOff));
            }
        }

        private void PlotLayersAllOff()
        {
            var customFieldsCount = Repository.GetAdditionalColumns().Count();
            TreeListDataHelper.ManageLayers(Repository, TreeViewData, false, false, TreeListDataHelper.CalcPlotColumnIndex(customFieldsCount));
            TreeListDataHelper.UpdateCategoriesState(MirrorLayersButtonVisibility == Visibility.Visible, TreeViewData, customFieldsCount);
        }

        private SimpleCommand plotLayersUsedOnCommand;
        public ICommand PlotLayersUsedOnCommand
        {
            get
            {
                return plotLayersUsedOnCommand ?? (plotLayersUsedOnCommand = new SimpleCommand(PlotLayersUsedOn));
            }
        }

        private void PlotLayersUsedOn()
        {
            var customFieldsCount = Repository.GetAdditionalColumns().Count();
            TreeListDataHelper.ManageLayers(Repository, TreeViewData, false, true, TreeListDataHelper.CalcPlotColumnIndex(customFieldsCount));
            TreeListDataHelper.UpdateCategoriesState(MirrorLayersButtonVisibility == Visibility.Visible, TreeViewData, customFieldsCount);
        }

        private SimpleCommand mirrorLayersAllOnCommand;
        public ICommand MirrorLayersAllOnCommand
        {
            get
            {
                return mirrorLayersAllOnCommand ?? (mirrorLayersAllOnCommand = new SimpleCommand(MirrorLayersAllOn));
            }
        }

        private void MirrorLayersAllOn()
        {
            var customFieldsCount = Repository.GetAdditionalColumns().Count();
            // The same flags as the plot variant are used, but applied to the mirror column index.
            TreeListDataHelper.ManageLayers(Repository, TreeViewData, true, false, TreeListDataHelper.CalcMirrorColumnIndex(customFieldsCount));
            TreeListDataHelper.UpdateCategoriesState(MirrorLayersButtonVisibility == Visibility.Visible, TreeViewData, customFieldsCount);
        }

        private SimpleCommand mirrorLayersAllOffCommand;
        public ICommand MirrorLayersAllOffCommand
        {
            get
            {
                return mirrorLayersAllOffCommand ?? (mirrorLayersAllOffCommand = new SimpleCommand(MirrorLayersAllOff));
            }
        }

        private void MirrorLayersAllOff()
        {
            var customFieldsCount = Repository.GetAdditionalColumns().Count();
            TreeListDataHelper.ManageLayers(Repository, TreeViewData, false, false, TreeListDataHelper.CalcMirrorColumnIndex(customFieldsCount));
            TreeListDataHelper.UpdateCategoriesState(MirrorLayersButtonVisibility == Visibility.Visible, TreeViewData, customFieldsCount);
        }

        private SimpleCommand mirrorLayersUsedOnCommand;
        public ICommand MirrorLayersUsedOnCommand
        {
            get
            {
                return mirrorLayersUsedOnCommand ?? (mirrorLayersUsedOnCommand = new SimpleCommand(MirrorLayersUsedOn));
            }
        }

        private RelayCommand<object> editMechanicalLayerGroupCommand;
        public ICommand EditMechanicalLayerGroupCommand
        {
            get
            {
                // The command parameter is expected to be the clicked tree row; execute opens the
                // mechanical layer selector for that category's group type.
                return editMechanicalLayerGroupCommand ?? (editMechanicalLayerGroupCommand = new RelayCommand<object>(
                    p =>
                    {
                        var categoryRow = p as TreeViewControlCategory;
                        TreeListDataHelper.ShowMechanicalLayerSelectorDialog(Repository, TreeListDataHelper.GetGroupTypeByRow(categoryRow), categoryRow);
                    }, 
                    p =>
                    {
                        // The command is enabled only for a category row whose group type is not
                        // skipped by ShoudSkipTLayerGroupType and whose Tag is null; any other
                        // parameter disables it.
                        var selectedCat = p as TreeViewControlCategory;
                        if (selectedCat == null)
                        {
                            return false;
                        }
                        if (TreeListDataHelper.ShoudSkipTLayerGroupType(TreeListDataHelper.GetGroupTypeByRow(selectedCat)))
                        {
                            return false;
                        }
                        if (selectedCat.Tag != null)
                        {
                            return false;
                        }
                        return true;
                    }));
            }
        }

        private object selectedTreeItemCore;
        public object SelectedTreeItem
        {
            get
            {
                return selectedTreeItemCore;
            }
            set
            {
                Set(ref selectedTreeItemCore, value);
            }
        }

        private void MirrorLayersUsedOn()
        {
            var customFieldsCount = Repository.GetAdditionalColumns().Count();
            TreeListDataHelper.ManageLayers(Repository, TreeViewData, false, true, TreeListDataHelper.CalcMirrorColumnIndex(customFieldsCount));
            TreeListDataHelper.UpdateCategoriesState(MirrorLayersButtonVisibility == Visibility.Visible, TreeViewData, customFieldsCount);
        }

        private void AddCustomLayer()
        {
            // The selection dialog works on a view model wrapping TreeViewColumnData, so choices
            // made there act on this view model's column collection.
            SelectColumns.ShowDialog(new SelectColumnsViewModel(TreeViewColumnData), null, null, true);
        }

        private int apertureToleranceMinus;
        public int ApertureToleranceMinus
        {
            get
            {
                return apertureToleranceMinus;
            }
            set
            {
                // Each tolerance setter writes the new value to the repository as well as to the
                // field.
                SetAndRun(ref apertureToleranceMinus, value, Repository.SetApertureToleranceMinus);
            }
        }

        private int apertureTolerancePlus;
        public int ApertureTolerancePlus
        {
            get
            {
                return apertureTolerancePlus;
            }
            set
            {
                SetAndRun(ref apertureTolerancePlus, value, Repository.SetApertureTolerancePlus);
            }
        }

        private SimpleCommand applyCommand;
        public ICommand ApplyCommand
        {
            get
            {
                return applyCommand ?? (applyCommand = new SimpleCommand(() => { }));
            }
        }

        private SimpleCommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                return cancelCommand ?? (cancelCommand = new SimpleCommand(() => { }));
            }
        }

        private SimpleCommand switchUnitsCommand;
        public ICommand SwitchUnitsCommand
        {
            get
            {
                return switchUnitsCommand ?? (switchUnitsCommand = new SimpleCommand(SwitchUnit));
            }
        }

        private void SwitchUnit()
        {
            // Assigning through the property, rather than the field, runs the MeasureUnit setter,
            // which saves the unit and rebuilds the format list.
            MeasureUnit = MeasureUnit == Units.Mils ? Units.Millimeters : Units.Mils;
        }
        #endregion

        public ObservableCollection<TreeViewControlRow> DrillsData { get; set; }

        private List<string> formatsSource;
        public List<string> FormatsSource
        {
            get
            { 
                return formatsSource; 
            }
            set 
            { 
                Set(ref formatsSource, value); 
            }
        }

        private bool generateGrcRules;
        public bool GenerateGRCRules
        {
            get
            {
                return generateGrcRules;
            }
            set
            {
                SetAndRun(ref generateGrcRules, value, Repository.SetGenerateGRCRules);
            }
        }

        private Visibility mirrorLayersButtonVisibility;
        public Visibility MirrorLayersButtonVisibility
        {
            get
            {
                return mirrorLayersButtonVisibility;
            }
            set
            {
                Set(ref mirrorLayersButtonVisibility, value);
            }
        }

        private bool generateReports;
        public bool GenerateReports
        {
            get
            {
                return generateReports;
            }
            set
            {
                SetAndRun(ref generateReports, value, Repository.SetGenerateReports);
            }
        }

        private bool includeUnconnectedMidLayer;
        public bool IncludeUnconnectedMidLayer
        {
            get
            {
                return includeUnconnectedMidLayer;
            }
            set
            {
                SetAndRun(ref includeUnconnectedMidLayer, value, Repository.SetIncludeUnconnectedMidLayerPads);
            }
        }

        private Units measureUnit;
        public Units MeasureUnit
        {
            get
            {
                return measureUnit;
            }
            set
            {
                SetAndRun(ref measureUnit, value, () =>
                {
                    // The direct cast needs each Units value to have the same number as its TUnit
                    // counterpart, while the constructor compares against Eunit_Mils instead.
                    Repository.SetUnits((TUnit)value);
                    // False keeps the selected list position, and the index setter then saves
                    // decimals for the new unit.
                    PopulateFormatsSource(false);
                });
            }
        }

        public IValueConverter ValueConverter
        {
            get
            {
                // This is null when the repository does not implement IValueConverter.
                return Repository as IValueConverter;
            }
        }

        private bool optimizeChangeLocationCommands;
        /// <summary>
        /// Optimizes the 'Change Location' commands.
        /// </summary>
        public bool OptimizeChangeLocationCommands
        {
            get
            {
                return optimizeChangeLocationCommands;
            }
            set
            {
                SetAndRun(ref optimizeChangeLocationCommands, value, Repository.SetOptimizeChangelocationCommands);
            }
        }

        private PlotterType plotterType;
        /// <summary>
        /// Setting for raster or vector plotter.
        /// </summary>
        public PlotterType PlotterType
        {
            get
            {
                return plotterType;
            }
            set
            {
                SetAndRun(ref plotterType, value, () =>
                {
                    // Vector maps to sorted output and raster to unsorted, matching how the
                    // constructor reads GetSorted.
                    Repository.SetSorted(PlotterType == PlotterType.Vector);
                });
            }
        }

        private int selectedFormatIndex;
        public int SelectedFormatIndex
        {
            get
            {
                return selectedFormatIndex;
            }
            set
            {
                SetAndRun(ref selectedFormatIndex, value, () =>
                {
                    Repository.SetNumberOfDecimals(ConvertNumberOfDecimalsToResolutionFormatsIndex(value, false));
                });
            }
        }

        private OutputFormat outputFormat;
        public OutputFormat OutputFormat
        {
            get
            {
                return outputFormat;
            }
            set
            {
                // Only this setter has a step outside SetAndRun.
                SetAndRun(ref outputFormat, value, Repository.SetOutputFormat);
                // The tree is rebuilt on every assignment, including one that does not change the
                // value. In this class the call does nothing unless a derived class overrides it.
                RePopulateTreeViewData();
            }
        }

        private ObservableCollection<TreeViewControlColumn> treeViewColumnData;
        public ObservableCollection<TreeViewControlColumn> TreeViewColumnData
        {
            get
            {
                return treeViewColumnData; }
            set
            {
                Set(ref treeViewColumnData, value);
            }
        }

        private ObservableItemsCollection<TreeViewControlRow> treeViewData;
        public ObservableItemsCollection<TreeViewControlRow> TreeViewData
        {
            get
            {
                return treeViewData;
            }
            set
            {
                Set(ref treeViewData, value);
            }
        }

        private string title;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                Set(ref title, value);
            }
        }
 
        /// <summary>
        /// Derived classes override this to rebuild TreeViewData and TreeViewColumnData for the
        /// current output format.
        /// </summary>
        protected virtual void RePopulateTreeViewData()
        {
        }

        private bool mergeRegionsAndPads;
        public bool MergeRegionsAndPads
        {
            get
            {
                return mergeRegionsAndPads;
            }
            set
            {
                // The constructor loads this value from GetMergeRegionsAndPads, and this setter
                // writes changes back through SetMergeRegionsAndPads.
                SetAndRun(ref mergeRegionsAndPads, value, Repository.SetMergeRegionsAndPads);
            }
        }
    }
}
