/*
 * Wraps a drawing line so its end points and line style can be edited as bindable properties. Line
 * style settings, thickness presets and the owning document come from the line itself through
 * IDrawingObjectLine, overriding the ILineStyleHolder path of the base class. Colour and preset
 * ids still come from StyleHolderGeometryObject. Each coordinate setter writes one value through
 * CallDomainSetter and notifies for that coordinate alone.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_SystemDesign;



namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public class SdLineDataObject : StyleHolderGeometryObject
    {
        /// <summary>
        /// Falls back to the base DefaultLineStyleSettings when the parent is absent or is not a
        /// line.
        /// </summary>
        public override LineStyleSettings GetLineStyleSettings()
        {
            return ParentObject?.GetLineStyleSettings() ?? DefaultLineStyleSettings;
        }
        
        /// <summary>
        /// Null without a line parent.
        /// </summary>
        public override LineThicknessPreset[] GetLineThicknessPresets()
        {
            return ParentObject?.GetLineThicknessPresets();
        }
        
        /// <summary>
        /// Calls the line without a null check, so it requires a line parent, unlike the two
        /// overrides above.
        /// </summary>
        public override IDrawingDocument Document => ParentObject.GetGraphicalDocument();

        public SdLineDataObject() { }
        public SdLineDataObject(IDrawingObjectLine parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// Hides the base ParentObject with a typed view, while StyleHolderGeometryObject still
        /// casts the untyped base value to ILineStyleHolder for colour and preset ids.
        /// </summary>
        protected new IDrawingObjectLine ParentObject => base.ParentObject as IDrawingObjectLine;

        /// <summary>
        /// A constant identifier returned for this kind of data object.
        /// </summary>
        public override int ObjectId => 6;
        
        /// <summary>
        /// Moving a point takes two writes and raises two notifications, for example StartPointX
        /// and then StartPointY.
        /// </summary>
        public double StartPointX
        {
            get => GetStartPointX();
            set => SetStartPointX(value);
        }
        
        public double StartPointY
        {
            get => GetStartPointY();
            set => SetStartPointY(value);
        }
        
        public double EndPointX
        {
            get => GetEndPointX();
            set => SetEndPointX(value);
        }
        
        public double EndPointY
        {
            get => GetEndPointY();
            set => SetEndPointY(value);
        }
        
        public LineStyle LineStyle
        {
            get => GetLineStyle();
            set => SetLineStyle(value);
        }
        
        private double GetStartPointX() { return ParentObject.GetStartPointX(); }
        /// <summary>
        /// The write goes through CallDomainSetter and is followed by the notification; the other
        /// coordinates and LineStyle repeat this pattern.
        /// </summary>
        private void SetStartPointX(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetStartPointX(val);
            }, newValue);
            OnPropertyChanged(nameof(StartPointX));
        }
        
        private double GetStartPointY() { return ParentObject.GetStartPointY(); }
        private void SetStartPointY(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetStartPointY(val);
            }, newValue);
            OnPropertyChanged(nameof(StartPointY));
        }
        
        private double GetEndPointX() { return ParentObject.GetEndPointX(); }
        private void SetEndPointX(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetEndPointX(val);
            }, newValue);
            OnPropertyChanged(nameof(EndPointX));
        }
        
        private double GetEndPointY() { return ParentObject.GetEndPointY(); }
        private void SetEndPointY(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetEndPointY(val);
            }, newValue);
            OnPropertyChanged(nameof(EndPointY));
        }
        
        /// <summary>
        /// The line's own style value is read and written directly on the line, not through the
        /// base class's line style holder.
        /// </summary>
        private LineStyle GetLineStyle() { return ParentObject.GetLineStyle(); }
        private void SetLineStyle(LineStyle newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetLineStyle(val);
            }, newValue);
            OnPropertyChanged(nameof(LineStyle));
        }
    }
}
