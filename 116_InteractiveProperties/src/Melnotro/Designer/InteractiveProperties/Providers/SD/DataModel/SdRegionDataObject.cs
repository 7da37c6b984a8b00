/*
 * Exposes a drawing region's line and fill styles and its list of segments for property editing,
 * building on StyleHolderGeometryObject. Segments are wrapped in a fresh collection on every read.
 * Adding or removing takes a segment wrapper, unwraps it and passes the raw segment to the region.
 * Style getters read the region live, while setters go through base.CallDomainSetter and then
 * raise PropertyChanged.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public class SdRegionDataObject : StyleHolderGeometryObject
    {
        /// <summary>
        /// Without a region parent, line style settings fall back to DefaultLineStyleSettings,
        /// while thickness presets come back null.
        /// </summary>
        public override Rt_SystemDesign.LineStyleSettings GetLineStyleSettings() => ParentObject?.GetLineStyleSettings() ?? DefaultLineStyleSettings;

        public override Rt_SystemDesign.LineThicknessPreset[] GetLineThicknessPresets() => ParentObject?.GetLineThicknessPresets();

        #region Segments

        public ViewModelWrapperCollection<SdRegionSegmentWrapper> Segments => GetSegments();

        /// <summary>
        /// Each read builds a new collection, owned by this object, from the region's current
        /// segments.
        /// </summary>
        private ViewModelWrapperCollection<SdRegionSegmentWrapper> GetSegments()
        {
            var collection = new ViewModelWrapperCollection<SdRegionSegmentWrapper>(new[] { this });
            var segments = ParentObject?.GetRegionSegments() ?? CollectionHelper.Empty<Rt_SystemDesign.IDrawingObjectRegionSegment>();
            foreach (var segment in segments)
            {
                var wrapper = new SdRegionSegmentWrapper(segment);
                collection.Add(wrapper);
            }
            return collection;
        }

        public void AddRegionSegment(SdRegionSegmentWrapper segment)
        {
            // A null wrapper, or one whose wrapped object is not a region segment, reaches the
            // region as null.
            var rtSegment = (segment?.WrappedObject as Rt_SystemDesign.IDrawingObjectRegionSegment);
            ParentObject?.AddRegionSegment(rtSegment);
        }

        public void RemoveRegionSegment(SdRegionSegmentWrapper segment)
        {
            // Uses the same unwrapping as AddRegionSegment; a collection already returned by
            // Segments is not touched here.
            var rtSegment = (segment?.WrappedObject as Rt_SystemDesign.IDrawingObjectRegionSegment);
            ParentObject?.RemoveRegionSegment(rtSegment);
        }

        #endregion
        #region Document

        /// <summary>
        /// Null when there is no region parent.
        /// </summary>
        public override Rt_SystemDesign.IDrawingDocument Document => ParentObject?.GetGraphicalDocument();

        #endregion

        #region Constructors

        public SdRegionDataObject()
            : base()
        {
        }

        public SdRegionDataObject(Rt_SystemDesign.IDrawingObjectRegion parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The as cast makes a parent of another type read as null, which the ?. calls above
        /// tolerate.
        /// </summary>
        protected Rt_SystemDesign.IDrawingObjectRegion ParentObject => base.ParentObject as Rt_SystemDesign.IDrawingObjectRegion;

        public override int ObjectId => 16;

        public Rt_SystemDesign.LineStyle LineStyle
        {
            get => GetLineStyle();
            set => SetLineStyle(value);
        }

        public Rt_SystemDesign.FillStyle FillStyle
        {
            get => GetFillStyle();
            set => SetFillStyle(value);
        }

        #endregion

        #region Getters and Setters

        private Rt_SystemDesign.LineStyle GetLineStyle()
        {
            return ParentObject.GetLineStyle();
        }

        private void SetLineStyle(Rt_SystemDesign.LineStyle newValue)
        {
            // No equality check comes first, so assigning the current style still calls the domain
            // setter and raises PropertyChanged.
            base.CallDomainSetter(val => ParentObject.SetLineStyle(val), newValue);
            OnPropertyChanged(nameof(LineStyle));
        }

        private Rt_SystemDesign.FillStyle GetFillStyle()
        {
            return ParentObject.GetFillStyle();
        }

        private void SetFillStyle(Rt_SystemDesign.FillStyle newValue)
        {
            base.CallDomainSetter(val => ParentObject.SetFillStyle(val), newValue);
            OnPropertyChanged(nameof(FillStyle));
        }

        #endregion
    }
}
