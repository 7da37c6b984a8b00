/*
 * Exposes the wirebond profile settings of one or more PCB track data objects as bindable
 * properties for a property panel. Each value getter reads the first checked object through a
 * formatter. Each setter parses the entered text against every object's current value, writes
 * through the shared update strategy, and then raises notifications for the value, its defined
 * flag and dependent properties. The preview toggle is stored in settings under the data object's
 * type name and reported to analytics. Update re-reads the stored preview flag and the die bond
 * selection, then refreshes every binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Wirebonding;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class WirebondingProfileViewModel : PropertyViewModelBase<PcbTrackDataObject>
    {
        /// <summary>
        /// Settings key for preview visibility, stored in a section named after the data object's
        /// type name.
        /// </summary>
        private const string ShowWirebondPreviewKey = "ShowWirebondProfilePreview";
        private readonly IAnalyticsService analyticsService;
        private readonly ISettingsService settingsService;
        private readonly LengthValueConverter lengthFormatter;
        private readonly SmartNumericDoubleConverter doubleConverter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;
        private bool showPreview;
        private DieBondTypeViewModel selectedDieBondType;

        /// <summary>
        /// The choices for die bond type; SetupSelectedDieBondType picks from this list by Type.
        /// </summary>
        public ObservableCollectionEx<DieBondTypeViewModel> DieBondTypes { get; } = new ObservableCollectionEx<DieBondTypeViewModel>();

        public WirebondingProfileViewModel(
            IReadOnlyList<PcbTrackDataObject> dataObjects,
            ISettingsService settingsService,
            LengthValueConverter lengthFormatter,
            SmartNumericDoubleConverter doubleConverter,
            PcbPropertiesSharedData propertiesSharedData,
            IAnalyticsService analyticsService)
            : base(dataObjects)
        {
            this.analyticsService = analyticsService;
            this.settingsService = settingsService;
            this.lengthFormatter = lengthFormatter;
            this.doubleConverter = doubleConverter;
            this.propertiesSharedData = propertiesSharedData;
            // The strategy is read once here and kept, so later replacement of
            // propertiesSharedData.UpdateStrategy is not seen by this instance.
            updateStrategy = propertiesSharedData.UpdateStrategy;

            // These two items are the only choices, so a stored style not listed here leaves the
            // selection null.
            DieBondTypes.Add(new DieBondTypeViewModel(this, TWirebondConnectStyle.eWcsBall, Resources.WcsBall));
            DieBondTypes.Add(new DieBondTypeViewModel(this, TWirebondConnectStyle.eWcsWedge, Resources.WcsWedge));

            // Both setup calls must follow the Add calls above, because SetupSelectedDieBondType
            // searches DieBondTypes.
            SetupIsPreviewShownState();
            SetupSelectedDieBondType();
        }

        public override string PropAutomationId => "WirebondingProfile";

        public override void ReleaseDataObjects()
        {
            base.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            SetupIsPreviewShownState();
            SetupSelectedDieBondType();

            // An empty property name signals to INotifyPropertyChanged listeners that every
            // property may have changed.
            OnPropertyChanged(string.Empty);
        }

        public bool ShowPreview
        {
            get => showPreview;

            set
            {
                Set(ref showPreview, value);

                // Writes "true" or "false" in lower case, which bool.TryParse in
                // SetupIsPreviewShownState reads back. Set's result is not checked, so the setting
                // is written and analytics are reported on every assignment, even an unchanged
                // one.
                settingsService.WriteSection(DataObjectsChecked.First().GetType().Name, ShowWirebondPreviewKey, showPreview.ToString().ToLowerInvariant());
                analyticsService.ReportPropertyValueChangedNewWorkflow(
                    propertiesSharedData.CurrentScope,
                    showPreview ? "Preview.Show" : "Preview.Hide");
            }
        }

        public string LoopHeightString
        {
            // Shows the first checked object's loop height, formatted in that object's measurement
            // system.
            get => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.LoopHeight, f.MeasurementSystem));
            set
            {
                // Text is parsed in the first object's measurement system against each object's
                // current loop height. The returned queue is consumed with one Dequeue per object,
                // so it must hold one value per object in DataObjectsUnchecked order.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.LoopHeight), out var valuesInt, out var message))
                {
                    // A failed parse throws with the converter's message before any object is
                    // written.
                    throw new ValidationException(message);
                }

                // ExecuteUpdate runs the lambda for each object, so values pair with objects by
                // order.
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    track => track.LoopHeight = valuesInt.Dequeue(),
                    PropertyId,
                    nameof(PcbTrackDataObject.LoopHeight));

                OnPropertyChanged(nameof(LoopHeightString));
                OnPropertyChanged(nameof(LoopHeightIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool LoopHeightIsDefined => GetIsPropertyValueDefined(track => track.LoopHeight);

        public string DiameterString
        {
            get => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.Diameter, f.MeasurementSystem));
            set
            {
                // Same parsing and queue rule as LoopHeightString, here for the diameter.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.Diameter), out var valuesInt, out var message))
                {
                    throw new ValidationException(message);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    track => track.Diameter = valuesInt.Dequeue(),
                    PropertyId,
                    nameof(PcbTrackDataObject.Diameter));

                OnPropertyChanged(nameof(DiameterString));
                OnPropertyChanged(nameof(DiameterIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool DiameterIsDefined => GetIsPropertyValueDefined(track => track.Diameter);

        public DieBondTypeViewModel SelectedDieBondType
        {
            get => selectedDieBondType;

            set
            {
                // A null assignment is ignored, so the tracks keep their style and the field keeps
                // its previous item.
                if (value == null)
                {
                    return;
                }

                // The field is set before the update because the lambda reads
                // selectedDieBondType.Type.
                selectedDieBondType = value;

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    p => p.DieBondType = selectedDieBondType.Type,
                    PropertyId,
                    nameof(PcbTrackDataObject.DieBondType));

                OnPropertyChanged(nameof(SelectedDieBondType));
                OnPropertyChanged(nameof(SelectedDieBondTypeIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedDieBondTypeIsDefined => GetIsPropertyValueDefined(track => track.DieBondType);

        public string StartAngleString
        {
            // The angle is wrapped as SmartNumericValue<double> before formatting, with no
            // converter parameter.
            get => GetFromFirstObjectChecked(f => (string)doubleConverter.Convert((SmartNumericValue<double>)f.StartAngle, null));
            set
            {
                // Angles are parsed by the numeric converter with no measurement system. The queue
                // rule of the length setters applies here too.
                if (!doubleConverter.TryConvertBack(value, GetDataObjectsValuesUnchecked(a => a.StartAngle), out var valuesDouble, out var message))
                {
                    throw new ValidationException(message);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    track => track.StartAngle = valuesDouble.Dequeue(),
                    PropertyId,
                    nameof(PcbTrackDataObject.StartAngle));

                OnPropertyChanged(nameof(StartAngleString));
                // EndAngleString is re-read as well, so the view shows whatever end angle the
                // objects hold after this write.
                OnPropertyChanged(nameof(EndAngleString));
                OnPropertyChanged(nameof(StartAngleIsDefined));
                // End angle editing depends on the start angle, so its enabled state is refreshed
                // here.
                OnPropertyChanged(nameof(IsEndAngleEditingEnabled));
                InvokeNotifyDependentProperties();
            }
        }

        public bool StartAngleIsDefined => GetIsPropertyValueDefined(track => track.StartAngle);

        public string EndAngleString
        {
            get => GetFromFirstObjectChecked(f => (string)doubleConverter.Convert((SmartNumericValue<double>)f.EndAngle, null));
            set
            {
                if (!doubleConverter.TryConvertBack(value, GetDataObjectsValuesUnchecked(a => a.EndAngle), out var valuesDouble, out var message))
                {
                    throw new ValidationException(message);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    track => track.EndAngle = valuesDouble.Dequeue(),
                    PropertyId,
                    nameof(PcbTrackDataObject.EndAngle));

                OnPropertyChanged(nameof(EndAngleString));
                OnPropertyChanged(nameof(EndAngleIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool EndAngleIsDefined => GetIsPropertyValueDefined(track => track.EndAngle);

        public bool IsOverrideColor
        {
            // Reflects only the first checked object's flag.
            get => GetFromFirstObjectChecked(f => f.OverrideColor);
            set
            {
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    track => track.OverrideColor = value,
                    PropertyId,
                    nameof(PcbTrackDataObject.OverrideColor));

                OnPropertyChanged(nameof(IsOverrideColor));
                OnPropertyChanged(nameof(OverrideColorIsDefined));
                // The enabled state of the color editor is derived from this flag, so it must be
                // re-raised.
                OnPropertyChanged(nameof(WirebondColorIsEnabled));
                InvokeNotifyDependentProperties();
            }
        }

        public bool OverrideColorIsDefined => GetIsPropertyValueDefined(track => track.OverrideColor);

        /// <summary>
        /// Color editing is enabled only while the first checked object overrides the color and
        /// OverrideColorIsDefined is true.
        /// </summary>
        public bool WirebondColorIsEnabled => IsOverrideColor && OverrideColorIsDefined;

        public uint WirebondColor
        {
            get => GetFromFirstObjectChecked(f => f.WirebondColor);
            set
            {
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    track => track.WirebondColor = value,
                    PropertyId,
                    nameof(PcbTrackDataObject.WirebondColor));

                OnPropertyChanged(nameof(WirebondColor));
                OnPropertyChanged(nameof(WirebondColorIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool WirebondColorIsDefined => GetIsPropertyValueDefined(track => track.WirebondColor);

        /// <summary>
        /// A global feature check that does not depend on the selected objects.
        /// </summary>
        public bool IsWirebondImprovementsEnabled => PcbHelper.IsPcbWirebondingImprovementsEnabled();

        /// <summary>
        /// The end angle is editable only if every checked track's start angle is below 90.
        /// Example: starts of 45 and 89.9 give true, while 45 and 90 give false. With no checked
        /// tracks, All returns true.
        /// </summary>
        public bool IsEndAngleEditingEnabled => DataObjectsChecked.All(track => track.StartAngle < 90.0);

        /// <summary>
        /// Yields field labels and current value texts for search. The die bond label has no value
        /// text unless an item is selected.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.LoopHeight;
            yield return LoopHeightString;
            yield return Resources.Diameter;
            yield return DiameterString;
            yield return Resources.DieBondType;
            yield return Resources.WirebondAlphaAngle;
            yield return StartAngleString;
            yield return Resources.WirebondBetaAngle;
            yield return EndAngleString;
            yield return Resources.OverrideColor;
            if (SelectedDieBondType != null)
            {
                yield return SelectedDieBondType.Name;
            }
        }

        /// <summary>
        /// Editing is read-only while the shared data marks the primitive as locked.
        /// </summary>
        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        private void SetupIsPreviewShownState()
        {
            // If the setting is missing or does not parse, showPreview keeps its current value
            // (false on first construction) and no notification is raised.
            if (bool.TryParse(settingsService.ReadSection(FirstObjectUnchecked.GetType().Name, ShowWirebondPreviewKey), out var show))
            {
                showPreview = show;
                OnPropertyChanged(nameof(ShowPreview));
            }
        }

        private void SetupSelectedDieBondType()
        {
            // When SelectedDieBondTypeIsDefined is false, the selection is cleared so the list
            // shows no item.
            if (!SelectedDieBondTypeIsDefined)
            {
                selectedDieBondType = null;
                
                return;
            }

            // Sets the field directly rather than the property, so no write goes back to the
            // tracks. The result is null if the first object's style matches no listed item.
            selectedDieBondType = DieBondTypes.FirstOrDefault(t => t.Type == FirstObjectUnchecked.DieBondType);
        }
    }
}
