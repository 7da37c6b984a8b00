/*
 * Switches a single PCB document's display units between imperial and metric. The getter maps the
 * document's DisplayUnit to the shared UnitsType enum. The setter writes DisplayUnit through the
 * shared update strategy and then calls ActualizeMeasurementSystem. Next it raises its own change
 * notification and notifies a fixed list of seven view models. Several of those, such as sheet
 * width and board size, format their values using the document's measurement system.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;
using PcbBaseDocumentDataObject = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PcbBaseDocumentDataObject;
using UnitsType = Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels.UnitsType;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardUnitsViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>, IDocumentUnitsViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        public BoardUnitsViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            // Only one document is allowed, because reads and writes use FirstObjectUnchecked
            // alone.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("documents cannot be multi-selected");
            }
            // Only the update strategy is kept from the shared data. Read-only is left to the base
            // class.
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return DocumentUnitsViewModelHelper.GetSearchableStrings();
        }

        public override string PropAutomationId => "BoardUnits";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        #region Overrides of ChangeNotifierBase

        public override Guid[] DependentPropertiesIds => DependentPropertiesIdsStatic;

        #endregion

        /// <summary>
        /// The hot key and its visibility are fixed for every instance and never change.
        /// </summary>
        public bool ShowHotKey { get; } = true;
        public string HotKey { get; } = "Q";
        public UnitsType SelectedUnitsType
        {
            get
            {
                // With invalid data objects the getter returns Imperial rather than touching the
                // model.
                if (!DataObjectsValid)
                {
                    return UnitsType.Imperial;
                }

                switch (FirstObjectUnchecked.DisplayUnit)
                {
                    case TUnit.eImperial:
                        return UnitsType.Imperial;
                    case TUnit.eMetric:
                        return UnitsType.Metric;
                    default:
                        // Any TUnit other than imperial or metric throws rather than mapping to a
                        // default.
                        throw new InvalidOperationException("unsupported TUnit");
                }
            }
            set
            {
                // The lambda ignores its per-object argument and sets the first object directly,
                // which matches the single-document rule. Its property id and DisplayUnit name tag
                // the update.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, _ =>
                {
                    // A value outside Imperial and Metric falls through both cases and leaves the
                    // unit unchanged.
                    switch (value)
                    {
                        case UnitsType.Imperial:
                            FirstObjectUnchecked.DisplayUnit = TUnit.eImperial;
                            break;
                        case UnitsType.Metric:
                            FirstObjectUnchecked.DisplayUnit = TUnit.eMetric;
                            break;
                    }
                }, PropertyId, nameof(PcbBaseDocumentDataObject.DisplayUnit));

                // This runs after the unit is written and before any notification, so the
                // dependents re-read their values after it.
                FirstObjectUnchecked.ActualizeMeasurementSystem();
                OnPropertyChanged(nameof(SelectedUnitsType));

                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// These seven view models, identified by type GUID, show values formatted in the
        /// document's units, so they are refreshed after a unit change.
        /// </summary>
        private static readonly Guid[] DependentPropertiesIdsStatic =
        {
            typeof(BoardObjectsForSnappingViewModel).GUID,
            typeof(BoardSizeViewModel).GUID,
            typeof(BoardSheetWidthViewModel).GUID,
            typeof(BoardSheetHeightViewModel).GUID,
            typeof(BoardSheetCoordinatesViewModel).GUID,
            typeof(Board3dAlignmentGridViewModel).GUID,
            typeof(BoardGuideManagerViewModel).GUID,
        };
    }
}
