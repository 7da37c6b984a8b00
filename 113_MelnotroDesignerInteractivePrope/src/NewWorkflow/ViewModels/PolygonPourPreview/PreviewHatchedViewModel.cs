/*
 * Exposes the settings of hatched polygon pours (track width, grid, pad surround mode, hatching
 * style, minimum track and cutout obedience) for binding, over the list of data objects passed to
 * the base container. Getters read the first object through GetFromFirstObjectChecked, and length
 * values are formatted with the length converter in the current MeasurementSystem. Setters push a
 * value into every object through UpdateWithStrategy and then raise change notifications for the
 * property and its IsDefined flag. Two static option lists back the choice properties, and
 * GetSearchableStrings hands labels and current values to search.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PolygonPourPreview
{
    internal class PreviewHatchedViewModel : PolygonPourPreviewContainerViewModel<PcbPolygonPourDataObject>
    {
        public PreviewHatchedViewModel(IPropertyViewModelBase owner, IReadOnlyList<PcbPolygonPourDataObject> dataObjects, LengthValueConverter lengthFormatter, SquareMilsValueConverter squareMilsFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(owner, dataObjects, lengthFormatter, squareMilsFormatter, propertiesSharedData)
        {
        }

        /// <summary>
        /// Yields the five localized labels first, then the current displayed values; the pad
        /// surround entry is null when that mode is undefined or not in the option list.
        /// </summary>
        public override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.PolygonPour_TrackWidth;
            yield return Resources.PolygonPour_GridSize;
            yield return Resources.PolygonPour_SurroundPadWith;
            yield return Resources.PolygonPour_MinPrimLength;
            yield return Resources.PolygonPour_ObeyPolygonCutout;
            yield return PolygonPourPadSurroundMode?.Name;
            yield return this.TrackWidth;
            yield return this.Grid;
            yield return this.MinTrack;
        }

        public string TrackWidth
        {
            get
            {
                // The first object's stored length is turned into display text in the active
                // measurement system, so the same value can show differently after the unit
                // changes.
                return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(p => p.TrackWidth), this.MeasurementSystem);
            }
            set
            {
                // The typed text and each object's current width go to GetLengthNumericValue,
                // which returns a queue; each call of the update lambda dequeues the next entry,
                // so the queue must be built before UpdateWithStrategy runs and is consumed in
                // object order.
                var valuesNum = this.GetLengthNumericValue(value, this.GetDataObjectsValuesUnchecked(p => p.TrackWidth));
                this.UpdateWithStrategy(polygonPour => polygonPour.TrackWidth = valuesNum.Dequeue(), nameof(TrackWidth));
                RaisePropertyChanged(nameof(TrackWidth));
                // The IsDefined flag is notified too, so bound controls re-read it after the edit
                // instead of keeping a stale state.
                RaisePropertyChanged(nameof(IsDefinedTrackWidth));
            }
        }

        public bool IsDefinedTrackWidth
        {
            get
            {
                return GetIsPropertyValueDefined(p => p.TrackWidth);
            }
        }

        public string Grid
        {
            get
            {
                return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(p => p.Grid), this.MeasurementSystem);
            }
            set
            {
                // Same queue pattern as TrackWidth: one dequeued number per updated object.
                var valuesNum = this.GetLengthNumericValue(value, this.GetDataObjectsValuesUnchecked(p => p.Grid));
                this.UpdateWithStrategy(polygonPour => polygonPour.Grid = valuesNum.Dequeue(), nameof(Grid));
                RaisePropertyChanged(nameof(Grid));
                RaisePropertyChanged(nameof(IsDefinedGrid));
            }
        }

        public bool IsDefinedGrid
        {
            get
            {
                return GetIsPropertyValueDefined(p => p.Grid);
            }
        }

        /// <summary>
        /// Static and shared by every instance; the getter below returns one of these instances
        /// rather than a new one, so a bound list and its selection refer to the same objects.
        /// </summary>
        public static IList<PolygonPourPadSurroundModeViewModel> PolygonPourPadSurroundModes = new List<PolygonPourPadSurroundModeViewModel>
        {
            new PolygonPourPadSurroundModeViewModel(PCB.DataModel.PolygonPourPadSurroundMode.Arcs, Resources.PolygonPour_PadSurroundMode_Arcs),
            new PolygonPourPadSurroundModeViewModel(PCB.DataModel.PolygonPourPadSurroundMode.Octagons, Resources.PolygonPour_PadSurroundMode_Octagons)
        };


        public PolygonPourPadSurroundModeViewModel PolygonPourPadSurroundMode
        {
            get
            {
                // When the base reports the mode as undefined, null is returned so no option
                // appears selected.
                if (GetIsPropertyValueDefined(polygonPour => polygonPour.PolygonPourPadSurroundMode) == false) { return null; }
                // FirstOrDefault also gives null if the first object's mode is neither Arcs nor
                // Octagons, the only two options listed.
                return PolygonPourPadSurroundModes.FirstOrDefault(modeVm => modeVm.Mode == this.GetFromFirstObjectChecked(first => first.PolygonPourPadSurroundMode));
            }
            set
            {
                // value.Mode is read inside the lambda, so a non-null option is needed here.
                UpdateWithStrategy(polygonPour => polygonPour.PolygonPourPadSurroundMode = value.Mode, nameof(PolygonPourPadSurroundMode));
                RaisePropertyChanged(nameof(PolygonPourPadSurroundMode));
                RaisePropertyChanged(nameof(IsDefinedPolygonPourPadSurroundMode));
                // IsPadSurroundModeOctagon is computed from this property and has no setter of its
                // own, so it is only refreshed by this notification.
                RaisePropertyChanged(nameof(this.IsPadSurroundModeOctagon));
            }
        }


        public bool IsDefinedPolygonPourPadSurroundMode
        {
            get
            {
                return GetIsPropertyValueDefined(polygonPour => polygonPour.PolygonPourPadSurroundMode);
            }
        }

        public bool IsPadSurroundModeOctagon
        {
            get
            {
                // A null mode compares unequal to Octagons, so an undefined or unlisted mode gives
                // false.
                return PolygonPourPadSurroundMode?.Mode == PCB.DataModel.PolygonPourPadSurroundMode.Octagons;
            }
        }

        /// <summary>
        /// Four options, matched to the model by their HatchingStyle value in the getter below.
        /// </summary>
        public static IList<PolygonPourHatchingStyleViewModel> HatchingStyles = new List<PolygonPourHatchingStyleViewModel>
        {
            new PolygonPourHatchingStyleViewModel(PolygonPourHatchingStyle.HatchStyle90, Resources.PolygonPour_HatchStyle90),
            new PolygonPourHatchingStyleViewModel(PolygonPourHatchingStyle.HatchStyle45, Resources.PolygonPour_HatchStyle45),
            new PolygonPourHatchingStyleViewModel(PolygonPourHatchingStyle.HatchStyleHorizontal, Resources.PolygonPour_HatchStyleHorizontal),
            new PolygonPourHatchingStyleViewModel(PolygonPourHatchingStyle.HatchStyleVertical, Resources.PolygonPour_HatchStyleVertical)
        };

        public PolygonPourHatchingStyleViewModel HatchingStyle
        {
            get
            {
                // Same lookup as PolygonPourPadSurroundMode: null when undefined, or when the
                // first object's style is not one of the four listed.
                if (GetIsPropertyValueDefined(polygonPour => polygonPour.HatchingStyle) == false) { return null; }
                return HatchingStyles.FirstOrDefault(modeVm => modeVm.HatchingStyle == this.GetFromFirstObjectChecked(first => first.HatchingStyle));
            }
            set
            {
                // The new style is read from value.HatchingStyle, so a non-null option is needed.
                UpdateWithStrategy(polygonPour => polygonPour.HatchingStyle = value.HatchingStyle, nameof(HatchingStyle));
                RaisePropertyChanged(nameof(HatchingStyle));
                RaisePropertyChanged(nameof(IsDefinedHatchingStyle));
            }
        }

        public bool IsDefinedHatchingStyle
        {
            get
            {
                return GetIsPropertyValueDefined(polygonPour => polygonPour.HatchingStyle);
            }
        }

        public string MinTrack
        {
            get
            {
                return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(p => p.MinTrack), this.MeasurementSystem);
            }
            set
            {
                // Same queue pattern as TrackWidth, applied to MinTrack.
                var valuesNum = this.GetLengthNumericValue(value, this.GetDataObjectsValuesUnchecked(p => p.MinTrack));
                this.UpdateWithStrategy(polygonPour => polygonPour.MinTrack = valuesNum.Dequeue(), nameof(MinTrack));
                RaisePropertyChanged(nameof(MinTrack));
                RaisePropertyChanged(nameof(IsDefinedMinTrack));
            }
        }

        public bool IsDefinedMinTrack
        {
            get
            {
                return GetIsPropertyValueDefined(p => p.MinTrack);
            }
        }

        public bool ObeyPolygonCutout
        {
            get
            {
                // Returned as a plain bool from the first object with no formatting;
                // IsDefinedObeyPolygonCutout is what tells whether that value stands for the whole
                // selection.
                return GetFromFirstObjectChecked(polygonPour => polygonPour.ObeyPolygonCutout);
            }
            set
            {
                // The same bool is written to every object the update strategy visits, unlike the
                // length setters, which take one queued value per object.
                UpdateWithStrategy(polygonPour => polygonPour.ObeyPolygonCutout = value, nameof(ObeyPolygonCutout));
                RaisePropertyChanged(nameof(ObeyPolygonCutout));
                RaisePropertyChanged(nameof(IsDefinedObeyPolygonCutout));
            }
        }

        public bool IsDefinedObeyPolygonCutout
        {
            get
            {
                return GetIsPropertyValueDefined(polygonPour => polygonPour.ObeyPolygonCutout);
            }
        }
    }
}
