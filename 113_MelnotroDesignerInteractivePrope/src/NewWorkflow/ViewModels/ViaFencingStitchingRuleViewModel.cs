/*
 * Presents the via-stitching clearance rule and its two length properties, default via pad
 * clearance and pullback, for a group of stitching data objects. Getters format the first object's
 * raw value as text in that object's measurement system. Setters parse the text back into a queue
 * of values, and the update strategy applies them; each callback call dequeues the next value. The
 * applicable rule is looked up from the first object's source object when the view model is built
 * and again after a rule is added. Rule edits go through the first object when it implements
 * IPcbRuleEdit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Autofac;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ViaFencingStitchingRuleViewModel : PropertyViewModelBase<IPcbViaStitchingDataObject>
    {
        /// <summary>
        /// Taken from the shared data so that property writes go through the strategy shared across
        /// properties rather than being assigned directly.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;

        public ICommand AddRuleCommand { get; }
        public ICommand EditRuleCommand { get; }

        private bool isRuleAssigned;
        /// <summary>
        /// Holds the rule found by SetupApplicableRule; it can be null, and RuleName then shows an
        /// empty string.
        /// </summary>
        private IPCB_ClearanceConstraint rule;

        public bool IsRuleAssigned
        {
            get => isRuleAssigned;
            set => Set(ref isRuleAssigned, value);
        }

        public string RuleName => rule?.GetState_Name() ?? string.Empty;

        public ViaFencingStitchingRuleViewModel(IReadOnlyList<IPcbViaStitchingDataObject> dataObjects,
            LengthValueConverter lengthFormatter,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;

            updateStrategy = this.propertiesSharedData.UpdateStrategy;

            AddRuleCommand = new SimpleCommand(ExecuteAddRuleCommand);
            EditRuleCommand = new SimpleCommand(ExecuteEditRuleCommand);

            // Runs here so that IsRuleAssigned and RuleName reflect the first object as soon as
            // the view binds.
            SetupApplicableRule();
        }

        private void ExecuteAddRuleCommand()
        {
            // The board comes from the wrapper's Board, or else from the source primitive; if
            // neither matches, null is passed to the rule factory.
            IPCB_Board board = null;
            if (FirstObjectUnchecked is BasePcbDataObject basePcbDataObject)
                board = basePcbDataObject.Board;
            else if (FirstObjectUnchecked?.GetSourceObject() is IPCB_Primitive primitive)
                board = primitive.GetState_Board();

            // The newly created rule is opened for editing and then discarded in favour of a fresh
            // lookup, so the field ends up holding whichever rule applies after the edit.
            rule = PcbHelper.CreateStitchingApplicableRule(board);

            (FirstObjectUnchecked as IPcbRuleEdit)?.EditRule(rule);

            SetupApplicableRule();
        }

        private void ExecuteEditRuleCommand()
        {
            (FirstObjectUnchecked as IPcbRuleEdit)?.EditRule(rule);

            // The rule reference itself is unchanged here, so only its name is refreshed.
            RaisePropertyChanged(nameof(RuleName));
        }

        private void SetupApplicableRule()
        {
            // FirstObjectUnchecked is dereferenced without a null check, so at least one data
            // object is needed; wrappers supply their true source object.
            var rawObject = FirstObjectUnchecked is BasePcbDataObject bf ? bf.GetTrueSourceObject() : FirstObjectUnchecked.GetSourceObject();
            // The out argument overwrites the cached rule field; a source that is not
            // IPCB_ViaStitchingSU2 reaches the helper as null.
            IsRuleAssigned = PcbHelper.GetStitchingApplicableRule(rawObject as IPCB_ViaStitchingSU2, out rule);

            RaisePropertyChanged(nameof(RuleName));
        }

        #region Default Via Pad Clearance
        public bool DefaultViaPadClearanceIsDefined =>
            GetIsPropertyValueDefined(stitching => stitching.DefaultViaPadClearance);

        public string DefaultViaPadClearance
        {
            get
            {
                // Formatting uses the first object's measurement system, so mixed selections are
                // shown in that object's units.
                var measurementSystem = GetFromFirstObjectChecked(
                    stitching => stitching.MeasurementSystem);
                var value = GetFromFirstObjectChecked(stitching => stitching.DefaultViaPadClearance);
                return (string)lengthFormatter.Convert(value, measurementSystem);
            }
            set
            {
                // The current values of all objects are passed along, and the parsed values come
                // back as a queue; on a parse failure the converter's message is thrown and no
                // object is changed.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(s => s.DefaultViaPadClearance),
                    out var intValues, out var convertMsg))
                {
                    throw new ValidationException(convertMsg);
                }

                // The update callback dequeues one value per call, so the queue order must match
                // the order in which the strategy visits DataObjectsUnchecked.
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    stitching => stitching.DefaultViaPadClearance = intValues.Dequeue(),
                    PropertyId,
                    nameof(DefaultViaPadClearance));

                RaisePropertyChanged(nameof(DefaultViaPadClearance));
                // The defined flag can change after a write, so it is refreshed together with the
                // value.
                RaisePropertyChanged(nameof(DefaultViaPadClearanceIsDefined));

                InvokeNotifyDependentProperties();
            }
        }
        #endregion

        #region Pullback
        public bool PullbackIsDefined =>
            GetIsPropertyValueDefined(stitching => stitching.Pullback);

        public string Pullback
        {
            get
            {
                var measurementSystem = GetFromFirstObjectChecked(
                    stitching => stitching.MeasurementSystem);
                var value = GetFromFirstObjectChecked(stitching => stitching.Pullback);
                return (string)lengthFormatter.Convert(value, measurementSystem);
            }
            set
            {
                // Follows the same parse, queue and update sequence as DefaultViaPadClearance.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(s => s.Pullback),
                    out var intValues, out var convertMsg))
                {
                    throw new ValidationException(convertMsg);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    stitching => stitching.Pullback = intValues.Dequeue(),
                    PropertyId,
                    nameof(Pullback));

                RaisePropertyChanged(nameof(Pullback));
                RaisePropertyChanged(nameof(PullbackIsDefined));

                InvokeNotifyDependentProperties();
            }
        }
        #endregion

        public override string PropAutomationId => "StitchingDesignRule";

        /// <summary>
        /// With an empty list, InvokeNotifyDependentProperties has no other properties to refresh.
        /// </summary>
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override void Update()
        {
            // An empty property name tells WPF bindings that every property of this view model
            // changed.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Both the formatted values and the fixed resource labels are offered, so a search can
        /// match either the numbers or the captions.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return DefaultViaPadClearance;
            yield return Pullback;
            yield return Resources.Stitching_MinBoundary;
            yield return Resources.Stitching_NoApplicableDesign;
            yield return RuleName;
        }
    }
}
