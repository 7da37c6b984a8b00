/*
 * Exposes a schematic arc's radius, line width, start and end angles and colour as bindable
 * properties for the interactive property editor. Each getter reads straight from the wrapped
 * ISch_Arc. Each setter passes the new value through CallDomainSetter and then raises a change
 * notification under the property's name. The ILineStyleDataObject members set how the line
 * section is shown: labelled "Width", with the line-style choice hidden and the width shown.
 */
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;


namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchArcDataObject : SchGraphicalObjectDataObject, ILineStyleDataObject
    {

        public string LineStyleName => "Width";
        public bool ShowLineStyleVisible => false;
        public bool IsLineVisible { get; set; }
        public bool ShowLineWidth => true;
        /// <summary>
        /// Colour has no storage of its own here; it reads and writes the inherited Color property.
        /// </summary>
        public uint LineColor { get => Color; set => Color = value; }

        public SchArcDataObject()
        {
        }

        public SchArcDataObject(ISch_Arc parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }
        /// <summary>
        /// Hides the base parent with an arc-typed view. Because of the as cast it is null when the
        /// wrapped object is not an ISch_Arc, so every getter and setter below needs an arc parent.
        /// </summary>
        protected new ISch_Arc ParentObject => (base.ParentObject as ISch_Arc);

        public override int ObjectId => 8;

        public int Radius
        {
            get => GetRadius();
            set => SetRadius(value);
        }
        public TSize LineWidth
        {
            get => GetLineWidth();
            set => SetLineWidth(value);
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

        private int GetRadius()
        {
            return ParentObject.GetState_Radius();
        }
        private void SetRadius(int newValue)
        {
            CallDomainSetter(delegate (int val) { ParentObject.SetState_Radius(val); }, newValue);
            // The notification is raised after the set call has run, so a listener that re-reads
            // Radius gets the value back from the arc.
            OnPropertyChanged(nameof(Radius));
        }
        private TSize GetLineWidth()
        {
            return ParentObject.GetState_LineWidth();
        }
        private void SetLineWidth(TSize newValue)
        {
            CallDomainSetter(delegate (TSize val) { ParentObject.SetState_LineWidth(val); }, newValue);
            OnPropertyChanged(nameof(LineWidth));
        }
        private double GetStartAngle()
        {
            return ParentObject.GetState_StartAngle();
        }
        private void SetStartAngle(double newValue)
        {
            CallDomainSetter(delegate (double val) { ParentObject.SetState_StartAngle((double)val); }, newValue);
            OnPropertyChanged(nameof(StartAngle));
        }
        private double GetEndAngle()
        {
            return ParentObject.GetState_EndAngle();
        }
        private void SetEndAngle(double newValue)
        {
            CallDomainSetter(delegate (double val) { ParentObject.SetState_EndAngle((double)val); }, newValue);
            OnPropertyChanged(nameof(EndAngle));
        }
    }
}
