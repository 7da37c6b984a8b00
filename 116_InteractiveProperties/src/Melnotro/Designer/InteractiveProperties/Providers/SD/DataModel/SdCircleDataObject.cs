/*
 * Presents one circle drawing object's center point, radius, line style and fill style as bindable
 * properties. Getters read straight from the attached circle each time. Setters pass the value to
 * CallDomainSetter with a lambda that calls the circle's matching setter, and then raise a change
 * notification named after the property. Line style settings, thickness presets and the owning
 * document are also read from the circle.
 */
using System.ComponentModel.Composition;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public class SdCircleDataObject : StyleHolderGeometryObject
    {
        /// <summary>
        /// Casts the base parent with as, so it is null for any parent that is not an
        /// IDrawingObjectCircle. The getters and setters dereference it without a check and need a
        /// circle attached.
        /// </summary>
        protected IDrawingObjectCircle ParentObject => base.ParentObject as IDrawingObjectCircle;

        #region Properties

        /// <summary>
        /// Fixed per concrete type; the arc wrapper returns 15 and the connection wrapper returns
        /// 3.
        /// </summary>
        public override int ObjectId => 7;
        
        public double CenterPointX
        {
            get => GetCenterPointX();
            set => SetCenterPointX(value);
        }
        
        public double CenterPointY
        {
            get => GetCenterPointY();
            set => SetCenterPointY(value);
        }

        public double Radius 
        {
            get => GetRadius();
            set => SetRadius(value);
        }

        public LineStyle LineStyle 
        {
            get => GetLineStyle();
            set => SetLineStyle(value);
        }

        public FillStyle FillStyle
        {
            get => GetFillStyle();
            set => SetFillStyle(value);
        }
        
        #endregion Properties

        #region Setters/Getters

        private double GetCenterPointX()
        {
            return ParentObject.GetCenterPointX();
        }

        private void SetCenterPointX(double newValue)
        {
            // The radius and center are set independently. Moving the center does not change the
            // radius, and each setter notifies only its own property.
            CallDomainSetter(val =>
            {
                ParentObject.SetCenterPointX((double)val);
            }, newValue);
            
            // Raised only after CallDomainSetter returns. Listeners re-read through
            // GetCenterPointX, which asks the circle again.
            OnPropertyChanged(nameof(CenterPointX));
        }
        
        private double GetCenterPointY()
        {
            return ParentObject.GetCenterPointY();
        }

        private void SetCenterPointY(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetCenterPointY((double)val);
            }, newValue);
            
            OnPropertyChanged(nameof(CenterPointY));
        }
        
        private double GetRadius()
        {
            return ParentObject.GetRadius();
        }

        private void SetRadius(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetRadius((double)val);
            }, newValue);
            
            OnPropertyChanged(nameof(Radius));
        }

        private LineStyle GetLineStyle()
        {
            return ParentObject.GetLineStyle();
        }

        private void SetLineStyle(LineStyle newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetLineStyle((LineStyle)val);
            }, newValue);
            
            OnPropertyChanged(nameof(LineStyle));
        }

        private FillStyle GetFillStyle()
        {
            return ParentObject.GetFillStyle();
        }

        /// <summary>
        /// Fill style is a separate property from line style, so the outline and the interior can
        /// be changed independently, each with its own notification.
        /// </summary>
        private void SetFillStyle(FillStyle newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetFillStyle((FillStyle)val);
            }, newValue);
            
            OnPropertyChanged(nameof(FillStyle));
        }
        
        /// <summary>
        /// Falls back to DefaultLineStyleSettings when no circle is attached, so callers get
        /// settings instead of null.
        /// </summary>
        public override LineStyleSettings GetLineStyleSettings() => ParentObject?.GetLineStyleSettings() ?? DefaultLineStyleSettings;
        
        /// <summary>
        /// Null when no circle is attached.
        /// </summary>
        public override LineThicknessPreset[] GetLineThicknessPresets() => ParentObject?.GetLineThicknessPresets();

        #endregion Setters/Getters
        
        /// <summary>
        /// Calls the circle without ?., so reading Document needs a circle attached.
        /// </summary>
        public override IDrawingDocument Document => ParentObject.GetGraphicalDocument();
        
        #region Constructors

        /// <summary>
        /// Passes no parent to the base, so the geometry accessors need a circle supplied some
        /// other way before use.
        /// </summary>
        public SdCircleDataObject() { }

        public SdCircleDataObject(IDrawingObjectCircle parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion Constructors
    }
}
