/*
 * Edits the island, neck and arc-approximation settings of a selection of pourable polygons, such
 * as solid polygons or regions. Getters read the first object and format lengths or areas in the
 * shared measurement system. Setters convert text to numbers, write through UpdateWithStrategy,
 * and raise change notifications for the value and its IsDefined companion. NeckWidthFromRule
 * applies only when every selected object is a PcbPolygonPourDataObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PolygonPourPreview
{
    /// <summary>
    ///     Provides data and commands for SolidPolygon/SolidRegion Object.
    /// </summary>
    internal class PreviewSolidViewModel : PolygonPourPreviewContainerViewModel<IPourablePolygonDataObject>
    {
        public PreviewSolidViewModel(IPropertyViewModelBase owner,
            IReadOnlyList<IPourablePolygonDataObject> dataObjects, LengthValueConverter lengthFormatter,
            SquareMilsValueConverter areaFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(owner, dataObjects, lengthFormatter, areaFormatter, propertiesSharedData)
        {
        }

        /// <summary>
        /// Search covers both the localized labels and the current formatted values, so a user can
        /// find this section by its caption text or by a number it displays.
        /// </summary>
        public override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.PolygonPour_RemoveIslandsLessThan;
            yield return Resources.PolygonPour_ArcApprox;
            yield return Resources.PolygonPour_ArcApproximation;
            yield return Resources.PolygonPour_RemoveNecksLessThan;
            yield return Resources.PolygonPour_ObeyRules;

            yield return IslandAreaThreshold;
            yield return ArcApproximation;
            yield return NeckWidthThreshold;
        }

        /// <summary>
        /// All returns true for an empty selection, so an empty list counts as a polygon pour here.
        /// </summary>
        public bool IsPolygonPour => DataObjectsChecked.All(dataObject => dataObject is PcbPolygonPourDataObject);

        #region Properties

        public bool RemoveIslandsByArea
        {
            get { return GetFromFirstObjectChecked(polygonPour => polygonPour.RemoveIslandsByArea); }
            set
            {
                // After every object is written, both notifications are raised so that bindings
                // re-read the value and its defined state. The same pattern repeats in each setter
                // below.
                UpdateWithStrategy(polygonPour=>polygonPour.RemoveIslandsByArea = value, nameof(RemoveIslandsByArea));
                RaisePropertyChanged(nameof(RemoveIslandsByArea));
                RaisePropertyChanged(nameof(IsDefinedRemoveIslandsByArea));
            }
        }

        public bool IsDefinedRemoveIslandsByArea
        {
            get { return GetIsPropertyValueDefined(polygonPour => polygonPour.RemoveIslandsByArea); }
        }

        public string IslandAreaThreshold
        {
            get
            {
                return (string) squareMilsFormatter.Convert(
                        GetFromFirstObjectChecked(first => first.IslandAreaThreshold),
                        MeasurementSystem);
            }
            set
            {
                // The area text is parsed against only the first object's current threshold, which
                // yields one number that is then written to every object. The length properties
                // below work differently and produce one value per object.
                var valueNum = GetAreaSquareMilsNumericValue(value,
                    GetFromFirstObjectChecked(first => first.IslandAreaThreshold));

                UpdateWithStrategy(polygonPour => polygonPour.IslandAreaThreshold = valueNum, nameof(IslandAreaThreshold));

                RaisePropertyChanged(nameof(IslandAreaThreshold));
                RaisePropertyChanged(nameof(IsDefinedIslandAreaThreshold));
            }
        }

        public bool IsDefinedIslandAreaThreshold
        {
            get { return GetIsPropertyValueDefined(polygonPour => polygonPour.IslandAreaThreshold); }
        }

        public string ArcApproximation
        {
            get
            {
                return (string) lengthFormatter.Convert(
                        GetFromFirstObjectChecked(first => first.ArcApproximation), MeasurementSystem);
            }
            set
            {
                // A queue holds one converted value per object, in the order of
                // GetDataObjectsValuesUnchecked. This lets a relative entry apply separately to
                // each object's own current value.
                var valuesNum = GetLengthNumericValue(value,
                    GetDataObjectsValuesUnchecked(p => p.ArcApproximation));

                // Each object visited by the update strategy dequeues one entry, so the visit
                // order and the queue order have to match.
                UpdateWithStrategy(polygonPour =>
                    polygonPour.ArcApproximation = valuesNum.Dequeue(), nameof(ArcApproximation));

                RaisePropertyChanged(nameof(ArcApproximation));
                RaisePropertyChanged(nameof(IsDefinedArcApproximation));
            }
        }

        public bool IsDefinedArcApproximation
        {
            get { return GetIsPropertyValueDefined(polygonPour => polygonPour.ArcApproximation); }
        }

        public bool RemoveNarrowNecks
        {
            get { return GetFromFirstObjectChecked(first => first.RemoveNarrowNecks); }
            set
            {
                UpdateWithStrategy(polygonPour=>polygonPour.RemoveNarrowNecks = value, nameof(RemoveNarrowNecks));
                RaisePropertyChanged(nameof(RemoveNarrowNecks));
                RaisePropertyChanged(nameof(IsDefinedRemoveNarrowNecks));
            }
        }

        public bool IsDefinedRemoveNarrowNecks
        {
            get { return GetIsPropertyValueDefined(polygonPour => polygonPour.RemoveNarrowNecks); }
        }

        public string NeckWidthThreshold
        {
            get
            {
                return (string) lengthFormatter.Convert(
                        GetFromFirstObjectChecked(first => first.NeckWidthThreshold), MeasurementSystem);
            }
            set
            {
                // Works the same way as ArcApproximation: there is one queued value per object,
                // and the objects consume them in order.
                var valuesNum = GetLengthNumericValue(value,
                    GetDataObjectsValuesUnchecked(p => p.NeckWidthThreshold));

                UpdateWithStrategy(polygonPour =>
                    polygonPour.NeckWidthThreshold = valuesNum.Dequeue(), nameof(NeckWidthThreshold));

                RaisePropertyChanged(nameof(NeckWidthThreshold));
                RaisePropertyChanged(nameof(IsDefinedNeckWidthThreshold));
            }
        }

        public bool IsDefinedNeckWidthThreshold
        {
            get { return GetIsPropertyValueDefined(polygonPour => polygonPour.NeckWidthThreshold); }
        }

        public bool NeckWidthFromRule
        {
            get
            {
                // The && operator short-circuits, so the cast runs only after every object is
                // known to be a polygon pour. A mixed or non-pour selection therefore reads as
                // false.
                return IsPolygonPour &&
                       GetFromFirstObjectChecked(first => ((PcbPolygonPourDataObject)first).NeckWidthFromRule);
            }
            set
            {
                // The cast here is unconditional, so this setter may only be used when
                // IsPolygonPour holds. Any other object type throws an InvalidCastException.
                UpdateWithStrategy(polygonPour=>((PcbPolygonPourDataObject)polygonPour).NeckWidthFromRule = value, nameof(NeckWidthFromRule));
                RaisePropertyChanged(nameof(NeckWidthFromRule));
                RaisePropertyChanged(nameof(IsDefinedNeckWidthFromRule));
            }
        }

        public bool IsDefinedNeckWidthFromRule
        {
            get
            {
                // The same guard as the getter applies here. When not every object is a polygon
                // pour, the value is reported as not defined.
                return IsPolygonPour && GetIsPropertyValueDefined(polygonPour => ((PcbPolygonPourDataObject)polygonPour).NeckWidthFromRule);
            }
        }
        #endregion
    }
}
