/*
 * Edits the target length settings of one or more accordion data objects together. The constructor
 * picks which target modes are offered, based on whether every object, no object or only some are
 * diff-pair accordions. It then reads the selected mode from the data and builds a content view
 * model for that mode. User edits are written to each object through the shared update strategy,
 * followed by change notifications. Update re-reads the mode and rebuilds the content unless this
 * property is the one currently being updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class AccordionTargetViewModel2 : PropertyViewModelBase<IAccordionDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;

        public ObservableCollectionEx<TargetLengthModeViewModel> TargetModes { get; } = new ObservableCollectionEx<TargetLengthModeViewModel>();

        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbDelayValueConverter delayFormatter;
        private readonly PcbPropertiesSharedData sharedData;
        private TargetLengthModeViewModel selectedTargetMode;
        private ITargetModeViewModel contentViewModel;

        public AccordionTargetViewModel2(IReadOnlyList<IAccordionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbDelayValueConverter delayFormatter, PcbPropertiesSharedData sharedData)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.delayFormatter = delayFormatter;
            this.sharedData = sharedData;
            updateStrategy = sharedData.UpdateStrategy;

            // All is true for an empty list, so with no data objects the diff-pair mode set is
            // offered; a mix of diff-pair and other accordions gets only the two modes that both
            // kinds share.
            if (dataObjects.All(accordion => accordion.IsDiffPairAccordion))
            {
                TargetModes.Add(new TargetLengthModeViewModel(TTargetLengthMode.Manual, Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTargetLength_Manual));
                TargetModes.Add(new TargetLengthModeViewModel(TTargetLengthMode.FromDiffPairs, Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTargetLength_FromDiffPairs));
                TargetModes.Add(new TargetLengthModeViewModel(TTargetLengthMode.FromRules, Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTargetLength_FromRules));
            }
            else if (dataObjects.All(accordion => !accordion.IsDiffPairAccordion))
            {
                TargetModes.Add(new TargetLengthModeViewModel(TTargetLengthMode.Manual, Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTargetLength_Manual));
                TargetModes.Add(new TargetLengthModeViewModel(TTargetLengthMode.FromNet, Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTargetLength_FromNet));
                TargetModes.Add(new TargetLengthModeViewModel(TTargetLengthMode.FromRules, Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTargetLength_FromRules));
            }
            else
            {
                TargetModes.Add(new TargetLengthModeViewModel(TTargetLengthMode.Manual, Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTargetLength_Manual));
                TargetModes.Add(new TargetLengthModeViewModel(TTargetLengthMode.FromRules, Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTargetLength_FromRules));
            }

            // The order matters: SetupContentViewModel switches on SelectedTargetMode, so the mode
            // must be read from the data first.
            SetupTargetMode();
            SetupContentViewModel();
        }

        public override void Update()
        {
            // While this property's own edit is in progress, only bindings are refreshed; the
            // empty property name raises change for every property. This keeps the mode and
            // content objects from being re-read and rebuilt in the middle of the edit.
            if (updateStrategy.IsUpdatingProperty(PropertyId))
            {
                OnPropertyChanged(string.Empty);
                return;
            }

            SetupTargetMode();
            SetupContentViewModel();
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// The labels switch between delay and length wording to match UseDelay, and the current
        /// formatted value is included, so a search matches what is on screen.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTarget_Source;

            foreach (var mode in TargetModes)
            {
                yield return mode.Name;
            }

            if (ContentViewModel != null)
            {
                foreach (var contentStr in ContentViewModel.GetSearchableStrings())
                {
                    yield return contentStr;
                }
            }

            if (UseDelay)
            {
                yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTarget_TargetDelay;
                yield return TargetDelayString;
            }
            else
            {
                yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTarget_Target;
                yield return TargetLengthString;
            }

            yield return Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources.AccordionTarget_ClipToTarget;
        }

        public override string PropAutomationId => "AccordionTarget";

        public override void ReleaseDataObjects()
        {
            // The base data objects are released first, then the content view model, which holds
            // its own reference to the same objects.
            ReleaseDataObjectsBase();
            ContentViewModel?.ReleaseDataObjects();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        protected override bool IsVisibleOverride()
        {
            // Hidden only when the first object is a PcbLengthTuningInteractiveProcessDataObject
            // whose tuning has not started; every other data object type is visible.
            return GetFromFirstObjectChecked(first => !(first is PcbLengthTuningInteractiveProcessDataObject lengthMatchingInteractiveProcess)
                                                      || lengthMatchingInteractiveProcess.IsTuningStarted);
        }

        protected override bool IsReadOnlyOverride()
        {
            return sharedData.IsLockPrimitive;
        }

        public TargetLengthModeViewModel SelectedTargetMode
        {
            get => selectedTargetMode;
            set
            {
                // A null selection is ignored and the previous mode is kept.
                if (value == null) return;
                selectedTargetMode = value;

                // The counter makes the content rebuild happen once, inside the callback for the
                // last object, after every object has its new mode. For example, with 3 objects
                // the counter reads 1, 2, 3, and only the third call passes the ">= 3" test. With
                // no objects the rebuild never runs.
                int dataObjectsCount = DataObjectsUnchecked.Count;
                int dataObjectCounter = 1;

                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, accordion =>
                {
                    accordion.TargetLengthMode = selectedTargetMode.Mode;
                    if (dataObjectCounter++ >= dataObjectsCount)
                    {
                        SetupContentViewModel();
                    }
                }, PropertyId, nameof(IAccordionDataObject.TargetLengthMode));

                OnPropertyChanged(nameof(SelectedTargetMode));
                OnPropertyChanged(nameof(TargetIsReadOnly));
                // TargetIsReadOnly depends on the mode, so it is notified along with the
                // selection.
                InvokeNotifyDependentProperties();
            }
        }

        public bool UseDelayIsDefined => GetIsPropertyValueDefined(accordion => accordion.UseDelayUnits);

        public bool UseDelay => GetFromFirstObjectChecked(f => f.UseDelayUnits);

        /// <summary>
        /// When the objects disagree on UseDelayUnits, both ShowTargetLength and ShowTargetDelay
        /// are false and neither field is shown.
        /// </summary>
        public bool ShowTargetLength => UseDelayIsDefined && !UseDelay;

        public bool ShowTargetDelay => UseDelayIsDefined && UseDelay;

        public ITargetModeViewModel ContentViewModel
        {
            get => contentViewModel;
            private set
            {
                // Every property derived from the content view model or from the delay flags is
                // raised here, so swapping the content refreshes all of its dependent bindings.
                Set(ref contentViewModel, value);

                OnPropertyChanged(nameof(ManualViewModel));
                OnPropertyChanged(nameof(FromNetViewModel));
                OnPropertyChanged(nameof(FromRulesViewModel));

                OnPropertyChanged(nameof(IsTableRowContentVisible));
                OnPropertyChanged(nameof(UseDelay));
                OnPropertyChanged(nameof(ShowTargetLength));
                OnPropertyChanged(nameof(ShowTargetDelay));
            }
        }

        /// <summary>
        /// These casts return null unless the content has that type. FromNetViewModel serves both
        /// the FromNet and FromDiffPairs modes.
        /// </summary>
        public ManualViewModel ManualViewModel => ContentViewModel as ManualViewModel;
        public FromNetViewModel FromNetViewModel => ContentViewModel as FromNetViewModel;
        public FromRulesViewModel FromRulesViewModel => ContentViewModel as FromRulesViewModel;

        /// <summary>
        /// The target field is editable only in Manual mode. It is also read-only when no single
        /// mode is selected because the objects disagree.
        /// </summary>
        public bool TargetIsReadOnly => SelectedTargetMode == null || SelectedTargetMode.Mode != TTargetLengthMode.Manual;

        public bool TargetLengthIsDefined => GetIsPropertyValueDefined(accordion => accordion.TargetLength);

        public string TargetLengthString
        {
            get => GetFromFirstObjectChecked(f => (string) lengthFormatter.Convert(f.TargetLength, f.MeasurementSystem));
            set
            {
                // The converter gets each object's current length and returns a queue. The update
                // dequeues one entry per object in DataObjectsUnchecked order, so the two must
                // stay in step. Unparsable text throws ValidationException with the converter's
                // message, and nothing is written.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(a => a.TargetLength), out var valuesNum, out var errorString))
                {
                    throw new ValidationException(errorString);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, accordion => accordion.TargetLength = valuesNum.Dequeue(), PropertyId, nameof(IAccordionDataObject.TargetLength));

                OnPropertyChanged(nameof(TargetLengthString));
                OnPropertyChanged(nameof(TargetLengthIsDefined));

                // Manual content shows the same target, so it is refreshed when it is the active
                // content; other content types are left as they are.
                ManualViewModel?.Update();
                InvokeNotifyDependentProperties();
            }
        }

        public bool TargetDelayIsDefined => GetIsPropertyValueDefined(accordion => accordion.TargetDelay);

        public string TargetDelayString
        {
            get => GetFromFirstObjectChecked(f => (string) delayFormatter.Convert(f.TargetDelay, f.MeasurementSystem));
            set
            {
                // Unlike the length setter, delay parses to a single value, which is written to
                // every object.
                if (!delayFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, out var valueNum,
                        out var errorString))
                {
                    throw new ValidationException(errorString);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, accordion => accordion.TargetDelay = valueNum, PropertyId, nameof(IAccordionDataObject.TargetDelay));

                OnPropertyChanged(nameof(TargetDelayString));
                OnPropertyChanged(nameof(TargetDelayIsDefined));

                ManualViewModel?.Update();
                InvokeNotifyDependentProperties();
            }
        }

        public bool ClipToTargetLengthIsDefined => GetIsPropertyValueDefined(accordion => accordion.Settings.GetState_ClipToTargetLength());

        public bool ClipToTargetLength
        {
            get => GetFromFirstObjectChecked(f => f.Settings.GetState_ClipToTargetLength());
            set
            {
                // The flag lives in the object's Settings and is set through InvokeDomainMethod
                // for each object. The property name passed is this view model's, not a data
                // object member.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, accordion => accordion.InvokeDomainMethod(() => accordion.Settings.SetState_ClipToTargetLength(value)), PropertyId, nameof(ClipToTargetLength));

                OnPropertyChanged(nameof(ClipToTargetLength));
                OnPropertyChanged(nameof(ClipToTargetLengthIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// The table row needs both a known unit choice (delay or length) and a content view model
        /// to show.
        /// </summary>
        public bool IsTableRowContentVisible => UseDelayIsDefined && ContentViewModel != null;

        private void SetupContentViewModel()
        {
            // No common mode means there is no content to show; the rules are not reloaded in that
            // case.
            if (SelectedTargetMode == null)
            {
                ContentViewModel = null;
                return;
            }

            foreach (var accordion in DataObjectsUnchecked)
            {
                // Rules are reloaded before the new content is built, so it reads the current rule
                // values.
                accordion.ReloadPcbRules();
            }

            switch (SelectedTargetMode.Mode)
            {
                case TTargetLengthMode.Manual:
                    ContentViewModel = new ManualViewModel(PropertyId, updateStrategy, DataObjectsUnchecked, lengthFormatter, delayFormatter);
                    break;
                case TTargetLengthMode.FromNet:
                case TTargetLengthMode.FromDiffPairs:
                    ContentViewModel = new FromNetViewModel(PropertyId, SelectedTargetMode.Mode, updateStrategy, DataObjectsUnchecked, lengthFormatter, delayFormatter);
                    break;
                case TTargetLengthMode.FromRules:
                    ContentViewModel = new FromRulesViewModel(this, updateStrategy, DataObjectsUnchecked, lengthFormatter, delayFormatter);
                    break;
            }

            // A selection change inside the content refreshes every binding here, because the
            // target values shown depend on it.
            ContentViewModel.SelectionChanged += ContentViewModelOnSelectionChanged;
        }

        private void ContentViewModelOnSelectionChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(string.Empty);
        }

        private void SetupTargetMode()
        {
            // When the objects do not share a mode, no mode is selected. The field is written
            // directly, without notification; Update and the constructor raise notifications
            // separately.
            if (!GetIsPropertyValueDefined(accordion => accordion.TargetLengthMode))
            {
                selectedTargetMode = null;
                return;
            }

            // The match uses the first object's mode. The result is null when that mode is not
            // among the offered ones, for example FromNet on a diff-pair selection, which also
            // leaves the content empty.
            selectedTargetMode = TargetModes.FirstOrDefault(modeViewModel => modeViewModel.Mode.Equals(FirstObjectUnchecked.TargetLengthMode));
        }
    }
}
