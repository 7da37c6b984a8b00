/*
 * Backs the board guide manager panel, which lists the guide lines and snap points held in the
 * shared PcbDocumentGridDataViewModel and lets the user add, place or delete them. Add commands
 * create the item through the first document's grid manager inside InvokeDomainMethod, re-resolve
 * grid priorities and advance the state ID, then wrap the result in a GuidePlacementViewModel
 * appended to GuidePlacements. Place commands add nothing here; they post a ManageGridsAndGuides
 * command carrying an Action parameter to the current view. Deletion takes two steps: a request
 * shows a confirmation, and confirming removes each selected item from the list and from the grid
 * manager. Each add, place and delete runs inside a MeasureAnalyticsScope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardGuideManager;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// View model for grids, guides baseline.
    /// </summary>
    internal class BoardGuideManagerViewModel
        : PropertyViewModelBase<PcbBaseDocumentDataObject>, IStorageSettingsSource
    {
        /// <summary>
        /// Passed to each new GuidePlacementViewModel so it can format that item's coordinates.
        /// </summary>
        private readonly LengthValueConverter lengthFormatter;
        private readonly IAnalyticsService analyticsService;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        /// <summary>
        /// Taken from the shared data at construction; only OnChoosePointGraphically uses it, to
        /// run the point pick over all data objects under PropertyId.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;
        private readonly ISettingsService settingsService;
        /// <summary>
        /// Type name of the first data object; GetStorageSettings hands it out together with
        /// settingsService.
        /// </summary>
        private readonly string dataObjectTypeName;

        /// <summary>
        /// Grid manager of the first document; every add and delete goes through it.
        /// ReleaseDataObjects sets it to null.
        /// </summary>
        private RT_PCB.IPCB_GridManager gridManager;

        /// <summary>
        /// Backs IsShowConfirmDelete. While it is true, the panel's searchable texts are the
        /// confirmation question with Yes and No instead of Add and Place.
        /// </summary>
        private bool isShowConfirmDelete;

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="dataObjects"></param>
        /// <param name="lengthFormatter"></param>
        /// <param name="analyticsService"></param>
        /// <param name="settingsService"></param>
        /// <param name="propertiesSharedData"> Shared typically between the BoardGuideManagerViewModel and BoardGridManagerViewModel, since they are strongly inter-related.</param>
        public BoardGuideManagerViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects,
            LengthValueConverter lengthFormatter, IAnalyticsService analyticsService,
            ISettingsService settingsService, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.analyticsService = analyticsService;
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.settingsService = settingsService;
            dataObjectTypeName = FirstObjectUnchecked?.GetType().Name;

            gridManager = FirstObjectUnchecked.GetPcbGridManager();

            ChoosePointGraphicallyCommand = new RelayCommand<ButtonInfo>(OnChoosePointGraphically);
            AddHorizontalGuideCommand = new SimpleCommand(OnAddHorizontalGuide);
            AddVerticalGuideCommand = new SimpleCommand(OnAddVerticalGuide);
            AddPlus45DegreeGuideCommand = new SimpleCommand(OnAddPlus45DegreeGuide);
            AddMinus45DegreeGuideCommand = new SimpleCommand(OnAddMinus45DegreeGuide);
            AddSnapPointCommand = new SimpleCommand(OnAddSnapPoint);
            PlaceHorizontalGuideCommand = new SimpleCommand(OnPlaceHorizontalGuide);
            PlaceVerticalGuideCommand = new SimpleCommand(OnPlaceVerticalGuide);
            PlacePlus45DegreeGuideCommand = new SimpleCommand(OnPlacePlus45DegreeGuide);
            PlaceMinus45DegreeGuideCommand = new SimpleCommand(OnPlaceMinus45DegreeGuide);
            PlaceSnapPointCommand = new SimpleCommand(OnPlaceSnapPoint);
            // Request and confirm can execute only while at least one guide is selected.
            RequestDeleteGuideCommand = new SimpleCommand(OnRequestDeleteGuide, CanDeleteSelectedGrids);
            CancelDeleteGuideCommand = new SimpleCommand(OnCancelDeleteGuide);
            ConfirmDeleteGuideCommand = new SimpleCommand(OnConfirmDeleteGuide, CanDeleteSelectedGrids);

            // Syncs the shared guide list with the document so GuidePlacements matches the board
            // as soon as the panel is built.
            propertiesSharedData.PcbDocumentGridDataViewModel.UpdateGuidePlacements(FirstObjectUnchecked);
        }

        public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
        {
            settingsServiceOut = settingsService;
            dataObjectTypeNameOut = dataObjectTypeName;
        }

        public override void Update()
        {
            // Re-syncs the shared list, then raises PropertyChanged with an empty name, which
            // tells bindings that every property may have changed.
            propertiesSharedData.PcbDocumentGridDataViewModel.UpdateGuidePlacements(FirstObjectUnchecked);
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Yields the column headers, then each guide's name and X/Y text, then the texts of
        /// whichever button set is on screen: the delete confirmation texts while it is pending,
        /// otherwise Add and Place.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.Enabled;
            yield return Properties.Resources.Name;
            yield return Properties.Resources.X;
            yield return Properties.Resources.Y;
            yield return Properties.Resources.Color;
            foreach (GuidePlacementViewModel guidePlacement in GuidePlacements)
            {
                yield return guidePlacement.Name;
                yield return guidePlacement.XString;
                yield return guidePlacement.YString;
            }

            if (IsShowConfirmDelete)
            {
                yield return Properties.Resources.DeleteSelectedItemsQuestion;
                yield return Properties.Resources.Yes;
                yield return Properties.Resources.No;
            }
            else
            {
                yield return Properties.Resources.Add;
                yield return Properties.Resources.Place;
            }
        }

        public override string PropAutomationId => "BoardGuideManager";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
            // Clearing the manager reference here means any later add or delete reaches a null
            // gridManager.
            gridManager = null;
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        /* Shared data, stored at higher level than this view model. */
        public ObservableCollectionEx<GuidePlacementViewModel> GuidePlacements =>
            propertiesSharedData.PcbDocumentGridDataViewModel.GuidePlacements;

        /// <summary>
        /// The selection also lives in the shared data; the delete commands and the point pick act
        /// on it.
        /// </summary>
        public ObservableCollectionEx<GuidePlacementViewModel> SelectedGuidePlacements =>
            propertiesSharedData.PcbDocumentGridDataViewModel.SelectedGuidePlacements;

        public bool IsShowConfirmDelete
        {
            get { return isShowConfirmDelete; }
            private set { Set(ref isShowConfirmDelete, value); }
        }

        public ICommand ChoosePointGraphicallyCommand { get; }

        public ICommand AddHorizontalGuideCommand { get; }

        public ICommand AddVerticalGuideCommand { get; }

        public ICommand AddPlus45DegreeGuideCommand { get; }

        public ICommand AddMinus45DegreeGuideCommand { get; }

        public ICommand AddSnapPointCommand { get; }

        public ICommand PlaceHorizontalGuideCommand { get; }

        public ICommand PlaceVerticalGuideCommand { get; }

        public ICommand PlacePlus45DegreeGuideCommand { get; }

        public ICommand PlaceMinus45DegreeGuideCommand { get; }

        public ICommand PlaceSnapPointCommand { get; }

        public ICommand RequestDeleteGuideCommand { get; }

        public ICommand CancelDeleteGuideCommand { get; }

        public ICommand ConfirmDeleteGuideCommand { get; }

        private void OnChoosePointGraphically(ButtonInfo buttonInfo)
        {
            // Finds the grid view that hosts the clicked editor button. Without a view or a
            // selected guide, nothing happens.
            DataViewBase view = buttonInfo == null ? null : DataControlBase.GetActiveView(buttonInfo);
            GuidePlacementViewModel guide = SelectedGuidePlacements.FirstOrDefault();
            if (view == null || guide == null)
            {
                return;
            }

            // Only the first selected guide is used. If the pick succeeds, the row's pending edit
            // is cancelled and the editor is reopened on it.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                (_ =>
                {
                    if (guide.ChoosePointGraphically())
                    {
                        view.CancelRowEdit();
                        view.ShowEditor();
                    }
                }), PropertyId);
        }

        private void OnAddHorizontalGuide()
        {
            // All five add commands report under the same scope name, "AddItemGuideCommand", so
            // they are measured together.
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       "AddItemGuideCommand"))
            {
                RT_PCB.IPCB_PlacementGuideLine grid = CreateHorizontalGuideLine();
                // The guide is created first in the domain call, then wrapped for display with the
                // same document, grid manager and formatter.
                GuidePlacements.Add(new GuidePlacementViewModel(FirstObjectUnchecked, grid, gridManager,
                    lengthFormatter));
            }
        }

        private RT_PCB.IPCB_PlacementGuideLine CreateHorizontalGuideLine()
        {
            // The action assigns this variable from inside the closure, so the method returns
            // whatever the action set, or null if the action did not assign it.
            RT_PCB.IPCB_PlacementGuideLine newGrid = null;

            FirstObjectUnchecked.InvokeDomainMethod(new Action(() =>
            {
                // Creates the guide at a fixed default coordinate and then sets its origin to the
                // same fixed value. UpdateGridManager runs in the same domain call so that
                // priorities and state are refreshed together with the change.
                newGrid = gridManager.AddHorizontalGuide(10000000, true, null);
                newGrid.SetOrigin(10000000, 10000000);
                UpdateGridManager();
            }));

            return newGrid;
        }

        private void OnAddVerticalGuide()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       "AddItemGuideCommand"))
            {
                RT_PCB.IPCB_PlacementGuideLine grid = CreateVerticalGuideLine();
                GuidePlacements.Add(new GuidePlacementViewModel(FirstObjectUnchecked, grid, gridManager,
                    lengthFormatter));
            }
        }

        private RT_PCB.IPCB_PlacementGuideLine CreateVerticalGuideLine()
        {
            RT_PCB.IPCB_PlacementGuideLine newGrid = null;

            FirstObjectUnchecked.InvokeDomainMethod(new Action(() =>
            {
                // Same steps as the horizontal case, using the vertical-guide call with the same
                // fixed values.
                newGrid = gridManager.AddVerticalGuide(10000000, true, null);
                newGrid.SetOrigin(10000000, 10000000);
                UpdateGridManager();
            }));

            return newGrid;
        }

        private void OnAddPlus45DegreeGuide()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       "AddItemGuideCommand"))
            {
                RT_PCB.IPCB_PlacementGuideLine grid = CreatePlus45DegreeGuideLine();
                GuidePlacements.Add(new GuidePlacementViewModel(FirstObjectUnchecked, grid, gridManager,
                    lengthFormatter));
            }
        }

        private RT_PCB.IPCB_PlacementGuideLine CreatePlus45DegreeGuideLine()
        {
            RT_PCB.IPCB_PlacementGuideLine newGrid = null;
            FirstObjectUnchecked.InvokeDomainMethod(new Action(() =>
            {
                // Diagonal guides take two coordinates, unlike the horizontal and vertical ones,
                // which take one; both get the same fixed value before the origin is set.
                newGrid = gridManager.AddPlus45DegreeGuide(10000000, 10000000, true, null);
                newGrid.SetOrigin(10000000, 10000000);
                UpdateGridManager();
            }));

            return newGrid;
        }

        private void OnAddMinus45DegreeGuide()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       "AddItemGuideCommand"))
            {
                RT_PCB.IPCB_PlacementGuideLine grid = CreateMinus45DegreeGuideLine();
                GuidePlacements.Add(new GuidePlacementViewModel(FirstObjectUnchecked, grid, gridManager,
                    lengthFormatter));
            }
        }

        private RT_PCB.IPCB_PlacementGuideLine CreateMinus45DegreeGuideLine()
        {
            RT_PCB.IPCB_PlacementGuideLine newGrid = null;
            FirstObjectUnchecked.InvokeDomainMethod(new Action(() =>
            {
                // Mirror of the +45° case, using the same fixed coordinates.
                newGrid = gridManager.AddMinus45DegreeGuide(10000000, 10000000, true, null);
                newGrid.SetOrigin(10000000, 10000000);
                UpdateGridManager();
            }));

            return newGrid;
        }

        private void OnAddSnapPoint()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       "AddItemGuideCommand"))
            {
                RT_PCB.IPCB_PlacementGuideSnapPoint snapPoint = CreateSnapPoint();
                GuidePlacements.Add(new GuidePlacementViewModel(FirstObjectUnchecked, snapPoint, gridManager,
                    lengthFormatter));
            }
        }

        private RT_PCB.IPCB_PlacementGuideSnapPoint CreateSnapPoint()
        {
            RT_PCB.IPCB_PlacementGuideSnapPoint newSnapPoint = null;
            FirstObjectUnchecked.InvokeDomainMethod(new Action(() =>
            {
                // A snap point is created at a different fixed position from the guides and,
                // unlike them, gets no SetOrigin call.
                newSnapPoint = gridManager.AddSnapPoint(20000000, 20000000, true, null);
                UpdateGridManager();
            }));

            return newSnapPoint;
        }

        private void OnPlaceHorizontalGuide()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       nameof(PlaceHorizontalGuideCommand)))
            {
                // Nothing is added to GuidePlacements here; placement is left to the command
                // posted to the current view.
                ManageGridsAndGuides("PlaceHorzLineGuide");
            }
        }

        private void OnPlaceVerticalGuide()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       nameof(PlaceVerticalGuideCommand)))
            {
                ManageGridsAndGuides("PlaceVertLineGuide");
            }
        }

        private void OnPlacePlus45DegreeGuide()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       nameof(PlacePlus45DegreeGuideCommand)))
            {
                ManageGridsAndGuides("PlacePlus45DegLineGuide");
            }
        }

        private void OnPlaceMinus45DegreeGuide()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       nameof(PlaceMinus45DegreeGuideCommand)))
            {
                ManageGridsAndGuides("PlaceMinus45DegLineGuide");
            }
        }

        private void OnPlaceSnapPoint()
        {
            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       nameof(PlaceSnapPointCommand)))
            {
                // Snap points use the action name PlaceManualHotSpot, so the Action value does not
                // mirror the command name.
                ManageGridsAndGuides("PlaceManualHotSpot");
            }
        }

        private static void ManageGridsAndGuides(string action)
        {
            // For example, the vertical place command yields the parameter
            // "Action=PlaceVertLineGuide", which is posted under "PCB:ManageGridsAndGuides" to the
            // current view.
            string param = $"Action={action}";
            DXP.Utils.MessageRouterPostCommandToModule("PCB:ManageGridsAndGuides", ref param, DXP.GlobalVars.Client.GetCurrentView());
        }

        private bool CanDeleteSelectedGrids()
        {
            return SelectedGuidePlacements.Any();
        }

        private void OnRequestDeleteGuide()
        {
            // This only shows the confirmation; nothing is deleted until the confirm command runs.
            IsShowConfirmDelete = true;
        }

        private void OnCancelDeleteGuide()
        {
            IsShowConfirmDelete = false;
        }

        private void OnConfirmDeleteGuide()
        {
            // Checks the selection again, because Execute can be reached without CanExecute being
            // re-evaluated. With nothing selected, the confirmation stays open.
            if (!CanDeleteSelectedGrids())
            {
                return;
            }

            using (new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope,
                       "DeleteGridItemCommand"))
            {
                // Change events of GuidePlacements are suppressed while the whole removal loop
                // runs.
                using (GuidePlacements.DeclareSuppressChangeEventsBlock())
                {
                    foreach (GuidePlacementViewModel guidePlacement in SelectedGuidePlacements)
                    {
                        GuidePlacements.Remove(guidePlacement);
                        // Each guide is deleted in its own domain call, each followed by
                        // UpdateGridManager. Deleting three guides, for example, makes three
                        // domain calls and three priority resolutions.
                        FirstObjectUnchecked.InvokeDomainMethod(new Action(() =>
                        {
                            gridManager.DeleteGuide(guidePlacement.PlacementGuide);
                            UpdateGridManager();
                        }));
                    }

                    // The selection is cleared only after the loop, because clearing it inside the
                    // foreach would modify the collection being enumerated.
                    SelectedGuidePlacements.Clear();
                }

                // Returns the panel to its Add/Place state after a confirmed delete.
                IsShowConfirmDelete = false;
            }
        }

        /// <summary>
        /// Runs inside every add and delete domain call, right after the change: it resolves grid
        /// priorities first, then advances the manager's state ID.
        /// </summary>
        private void UpdateGridManager()
        {
            gridManager.ResolveGridPriorities();
            gridManager.NextStateID();
        }
    }
}
