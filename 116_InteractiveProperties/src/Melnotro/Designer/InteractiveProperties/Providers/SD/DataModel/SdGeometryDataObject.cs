/*
 * Provides base data objects for drawable geometry, adding line style settings, thickness presets,
 * line colour and preset ids on top of SdBaseDataObject. The abstract root supplies defaults, and
 * StyleHolderGeometryObject replaces them when the parent implements ILineStyleHolder. Reads fall
 * back to defaults or 0 when the parent does not implement it, and writes then return early
 * without notifying.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Rt_SystemDesign;



namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    /// <summary>
    /// The defaults apply when a subclass has nothing better: the base DefaultLineStyleSettings and
    /// no thickness presets.
    /// </summary>
    public abstract class SdGeometryDataObject : SdBaseDataObject, ISdLineStyleSettings, IDocumentHolder
    {
        protected SdGeometryDataObject() { }
        protected SdGeometryDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper) { }

        public virtual LineStyleSettings GetLineStyleSettings()
        {
            return DefaultLineStyleSettings;
        }

        /// <summary>
        /// Returns null, not an empty array, so callers must handle null.
        /// </summary>
        public virtual LineThicknessPreset[] GetLineThicknessPresets()
        {
            return null;
        }

        /// <summary>
        /// This get-only auto-property has no initializer, so it stays null unless a subclass
        /// overrides it.
        /// </summary>
        public virtual IDrawingDocument Document { get; }
    }
    
    public abstract class StyleHolderGeometryObject : SdGeometryDataObject
    {
        protected StyleHolderGeometryObject() { }
        protected StyleHolderGeometryObject(object parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper) { }

        /// <summary>
        /// Evaluated on each access, and null when the parent does not implement ILineStyleHolder.
        /// </summary>
        private ILineStyleHolder LineStyleHolder => base.ParentObject as ILineStyleHolder;
        
        public override LineStyleSettings GetLineStyleSettings()
        {
            return LineStyleHolder?.GetLineStyleSettings() ?? DefaultLineStyleSettings;
        }

        public override LineThicknessPreset[] GetLineThicknessPresets()
        {
            return LineStyleHolder?.GetLineThicknessPresets();
        }
        
        public uint LineColor
        {
            get => GetLineColor();
            set => SetLineColor(value);
        }
        
        public object DashPatternPresetId
        {
            get => GetDashPatternPresetId();
            set => SetDashPatternPresetId(value);
        }
        
        public object ThicknessPresetId
        {
            get => GetThicknessPresetId();
            set => SetThicknessPresetId(value);
        }
        
        /// <summary>
        /// Without a holder the getter reports 0, and the setters return before notifying, so no
        /// change event fires for an ignored write.
        /// </summary>
        private uint GetLineColor() { return LineStyleHolder == null ? 0 : LineStyleHolder.GetLineColor(); }
        private void SetLineColor(uint newValue)
        {
            if (LineStyleHolder == null) return;
            CallDomainSetter(val =>
            {
                LineStyleHolder.SetLineColor(val);
            }, newValue);
            OnPropertyChanged(nameof(LineColor));
        }

        /// <summary>
        /// A missing holder or a null id both yield a boxed int 0.
        /// </summary>
        private object GetDashPatternPresetId() { return LineStyleHolder?.GetDashPatternPresetId() ?? 0; }
        private void SetDashPatternPresetId(object newValue)
        {
            if (LineStyleHolder == null) return;
            CallDomainSetter(val =>
            {
                LineStyleHolder.SetDashPatternPresetId(val);
            }, newValue);
            OnPropertyChanged(nameof(DashPatternPresetId));
        }

        private object GetThicknessPresetId() { return LineStyleHolder?.GetThicknessPresetId() ?? 0; }
        private void SetThicknessPresetId(object newValue)
        {
            if (LineStyleHolder == null) return;
            CallDomainSetter(val =>
            {
                LineStyleHolder.SetThicknessPresetId(val);
            }, newValue);
            OnPropertyChanged(nameof(ThicknessPresetId));
        }
    }
}
