/*
 * Presents one arc drawing object's center point, radius, start and end angles and line style as
 * bindable properties. Each getter reads the value straight from the attached arc, and nothing is
 * cached. Each setter hands the new value to CallDomainSetter with a lambda that calls the
 * matching arc setter. It then raises a change notification under the property's name, so a
 * listener that re-reads gets the arc's current value. Line style settings, thickness presets and
 * the owning document are also taken from the arc, with fallbacks when no arc is attached.
 */
using System.ComponentModel.Composition;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public class SdArcDataObject : StyleHolderGeometryObject
    {
        /// <summary>
        /// Hides the base ParentObject and casts it with as, so it is null when the parent is not
        /// an IDrawingObjectArc. The property accessors dereference it directly and need an arc
        /// attached; only the overrides further down use ?. to cope with null.
        /// </summary>
        protected IDrawingObjectArc ParentObject => base.ParentObject as IDrawingObjectArc;

        #region Properties

        /// <summary>
        /// Fixed per concrete type; the circle wrapper returns 7 and the connection wrapper returns
        /// 3.
        /// </summary>
        public override int ObjectId => 15;
        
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

        public double StartAngle 
        {
            get => GetStartAngle();
            set => SetStartAngle(value);
        }

        public double EndAngle 
        {
            get => GetEndAngle();
            set => SetEndAngle(value);
        }
        
        public LineStyle LineStyle 
        {
            get => GetLineStyle();
            set => SetLineStyle(value);
        }
        
        #endregion Properties

        #region Setters/Getters

        private double GetCenterPointX()
        {
            return ParentObject.GetCenterPointX();
        }

        private void SetCenterPointX(double newValue)
        {
            // The write goes through CallDomainSetter instead of calling the arc directly. The
            // notification is raised only after CallDomainSetter returns.
            CallDomainSetter(val =>
            {
                ParentObject.SetCenterPointX((double)val);
            }, newValue);
            
            // Listeners that react to this name re-read through GetCenterPointX, which queries the
            // arc, so they see whatever the arc holds at that point.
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

        private double GetStartAngle()
        {
            return ParentObject.GetStartAngle();
        }

        /// <summary>
        /// The start and end angles are set independently, and each raises only its own
        /// notification. A listener that needs both must handle two separate events.
        /// </summary>
        private void SetStartAngle(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetStartAngle((double)val);
            }, newValue);
            
            OnPropertyChanged(nameof(StartAngle));
        }

        private double GetEndAngle()
        {
            return ParentObject.GetEndAngle();
        }

         private void SetEndAngle(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetEndAngle((double)val);
            }, newValue);
            
            OnPropertyChanged(nameof(EndAngle));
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

        /// <summary>
        /// Without an attached arc this returns the DefaultLineStyleSettings instance instead of
        /// null.
        /// </summary>
        public override LineStyleSettings GetLineStyleSettings() => ParentObject?.GetLineStyleSettings() ?? DefaultLineStyleSettings;
        
        /// <summary>
        /// Returns null when no arc is attached.
        /// </summary>
        public override LineThicknessPreset[] GetLineThicknessPresets() => ParentObject?.GetLineThicknessPresets();

        #endregion Setters/Getters
        
        /// <summary>
        /// Returns null when no arc is attached, because the ?. stops the call.
        /// </summary>
        public override IDrawingDocument Document => ParentObject?.GetGraphicalDocument();
        
        #region Constructors

        /// <summary>
        /// Passes no parent to the base. The geometry properties need the two-argument constructor,
        /// or an arc supplied by some other route, before they are used.
        /// </summary>
        public SdArcDataObject() { }

        /// <summary>
        /// Hands the arc to the base class, which the ParentObject cast above reads back.
        /// </summary>
        public SdArcDataObject(IDrawingObjectArc parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion Constructors
    }
}
