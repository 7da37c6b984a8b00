/*
 * Wraps one TPolySegment for editing. It keeps the segment in a field, together with an index and
 * an angle that is computed once at construction. X and Y pass through the data object's
 * coordinate translator when the data object implements IWrapperCoordinateTranslator; otherwise
 * the raw vx and vy values are used. Each setter writes the stored value and raises its change
 * event with the extra flag set to true. NotifyPropertiesChanged refreshes all four displayed
 * values at once.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbPolySegmentWrapper : MeasurementWrapper, INotifyObject
    {
        private int index;
        private TPolySegment polySegment;
        private double angle;

        public PcbPolySegmentWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject) : base(wrappedObject, pcbDataObject)
        {
            PolySegment = (TPolySegment)wrappedObject;
            // The angle is the span between the segment's two angles; for example, Angle1 = 30 and
            // Angle2 = 90 give 60.
            angle = PolySegment.Angle2 - PolySegment.Angle1;
        }

        /// <summary>
        /// With this constructor, PolySegment keeps its default value, and the index and angle stay
        /// 0.
        /// </summary>
        public PcbPolySegmentWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject) : base(emptyValue, pcbDataObject)
        {
        }

        /// <summary>
        /// This constructor chains to the segment constructor first, so the segment and angle are
        /// set before the index is stored.
        /// </summary>
        public PcbPolySegmentWrapper(object wrappedObject, int index, IMeasurementSystemProvider pcbDataObject) : this(
            wrappedObject, pcbDataObject)
        {
            this.index = index;
        }

        public TPolySegment PolySegment
        {
            get => polySegment;
            private set => polySegment = value;
        }

        /// <summary>
        /// This is null when the data object does not implement the translator, and the ??
        /// fallbacks below then use coordinates unchanged.
        /// </summary>
        protected IWrapperCoordinateTranslator CoordTranslator => DataObject as IWrapperCoordinateTranslator;

        public int Index => index;

        public int X
        {
            get { return CoordTranslator?.TranslateXCoordForGet(PolySegment.vx) ?? PolySegment.vx; }
            set
            {
                // The write goes to the backing field, and the translator maps the displayed value
                // back to the stored coordinate before it is saved.
                polySegment.vx = CoordTranslator?.TranslateXCoordForSet(value) ?? value;
                NotifyPropertyChanged(nameof(X), true);
            }
        }
        public int Y
        {
            get { return CoordTranslator?.TranslateYCoordForGet(PolySegment.vy) ?? PolySegment.vy; }
            set
            {
                polySegment.vy = CoordTranslator?.TranslateYCoordForSet(value) ?? value;
                NotifyPropertyChanged(nameof(Y), true);
            }
        }

        public double Angle
        {
            get { return angle; }
            set
            {
                // Only the wrapper's own angle changes; the segment's Angle1 and Angle2 are not
                // updated.
                angle = value;
                NotifyPropertyChanged(nameof(Angle), true);
            }
        }

        public override string ToString()
        {
            return $"Idx: {Index}, X: {X}, Y: {Y}, Angle: {Angle}";
        }

        /// <summary>
        /// These events are raised without the true flag that the property setters pass.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("X");
            NotifyPropertyChanged("Y");
            NotifyPropertyChanged("Angle");
            NotifyPropertyChanged("Index");
        }
    }
}
