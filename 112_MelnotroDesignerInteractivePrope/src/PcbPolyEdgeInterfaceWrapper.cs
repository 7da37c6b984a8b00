/*
 * Wraps one edge of a PCB shape for property editing and holds the edge's start point and, for arc
 * edges, its central angle, all copied from the edge at construction. X and Y pass values through
 * the provider's coordinate translator when translation is on, while OriginalX and OriginalY
 * return the stored values unchanged. Setters change only the wrapper's own fields and raise
 * change notifications. The wrapped edge is not written back here.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using Melnotro.Designer.InteractiveProperties.Contracts.Common;
    using System.ComponentModel;
    using RT_PCB;
    using Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts;

    public class PcbPolyEdgeInterfaceWrapper : PcbMeasurementInterfaceWrapper, Melnotro.Designer.InteractiveProperties.Contracts.INotifyObject
    {
        private readonly bool translateCoordinates;
        private int index;
        /// <summary>
        /// Stays -1 unless the indexed constructor sets it, and the Index setter does not change
        /// it.
        /// </summary>
        public int OriginalIndex { get; set; } = -1;
        private IPCB_ShapeEdge edge;

        private IPCB_ShapeEdge_CircleUtils arcEdge;

        private int x;
        private int y;
        private double angle;

        public PcbPolyEdgeInterfaceWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject)
            : base(wrappedObject, pcbDataObject)
        {
            this.Edge = (IPCB_ShapeEdge)wrappedObject;
            this.arcEdge = this.Edge as IPCB_ShapeEdge_CircleUtils;
            // Edges without circle utilities, such as straight edges, get an angle of 0.
            this.angle = this.arcEdge != null ? this.arcEdge.Get_CentralAngle() : 0;

            this.x = this.Edge.GetState_StartPt().x;
            this.y = this.Edge.GetState_StartPt().y;
            // Translation defaults to on, and only the indexed constructor can turn it off.
            translateCoordinates = true;
        }

        public PcbPolyEdgeInterfaceWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
            : base(emptyValue, pcbDataObject)
        {
            // An empty-value wrapper has no Edge, so x, y and angle stay 0.
            this.IsNewWrapper = true;
            translateCoordinates = true;
        }

        public PcbPolyEdgeInterfaceWrapper(object wrappedObject, int index, IMeasurementSystemProvider pcbDataObject, bool inBoardUnit = true) : this(wrappedObject, pcbDataObject)
        {
            this.index = index;
            this.OriginalIndex = index;
            // With inBoardUnit false, X and Y read and write the stored values directly.
            this.translateCoordinates = inBoardUnit;
        }

        public IPCB_ShapeEdge Edge { get => edge; private set => edge = value; }
        /// <summary>
        /// X and Y use this only when translation is on.
        /// </summary>
        protected IWrapperCoordinateTranslator CoordTranslator => PcbDataObject as IWrapperCoordinateTranslator;
        public bool IsNewWrapper { get; }
        public int Index
        {
            get => this.index;
            set
            {
                this.index = value;
                this.NotifyPropertyChanged(nameof(this.Index));
            }
        }

        public SmartNumericValue<int> X
        {
            get
            {
                return this.translateCoordinates ? this.CoordTranslator.TranslateXCoordForGet(this.x) : this.x;
            }

            set
            {
                // A calculated value is given the current displayed X as its numeric parameter
                // before it is computed.
                if (value.IsCalculated)
                {
                    value.SetNumericParam(X);
                }
                // The computed value is cast to int, dropping any fraction, and then translated
                // back to the stored coordinate.
                this.x = this.translateCoordinates ? this.CoordTranslator.TranslateXCoordForSet((int)value.Compute()) : (int)value.Compute();

                // OriginalX and MeasurementSystem are notified too, because they depend on the
                // same stored field.
                this.NotifyPropertyChanged(nameof(this.X), true);
                this.NotifyPropertyChanged(nameof(this.OriginalX));
                this.NotifyPropertyChanged(nameof(this.MeasurementSystem));
            }
        }

        public SmartNumericValue<int> OriginalX
        {
            get
            {
                return this.x;
            }
        }

        public SmartNumericValue<int> Y
        {
            get
            {
                return this.translateCoordinates ? this.CoordTranslator.TranslateYCoordForGet(this.y) : this.y;
            }

            set
            {
                if (value.IsCalculated)
                {
                    // Same flow as X: a calculated value is based on the current displayed Y.
                    value.SetNumericParam(Y);
                }
                this.y = this.translateCoordinates ? this.CoordTranslator.TranslateYCoordForSet((int)value.Compute()) : (int)value.Compute();

                this.NotifyPropertyChanged(nameof(this.Y), true);
                this.NotifyPropertyChanged(nameof(this.OriginalY));
                this.NotifyPropertyChanged(nameof(this.MeasurementSystem));
            }
        }

        public SmartNumericValue<int> OriginalY
        {
            get
            {
                return this.y;
            }
        }

        public double Angle
        {
            get
            {
                return this.angle;
            }

            set
            {
                // The C# remainder keeps the sign: 370 becomes 10, -370 becomes -10, and 360
                // becomes 0.
                this.angle = value % 360;
                this.NotifyPropertyChanged(nameof(this.Angle), true);
            }
        }

        public override string ToString()
        {
            // Shows the translated X and Y, not the stored values.
            return $"Idx: {this.Index}, X: {this.X}, Y: {this.Y}, Angle: {this.Angle}";
        }

        public void NotifyPropertiesChanged()
        {
            // Raises a notification for each of the four properties, without the extra flag the
            // setters pass.
            this.NotifyPropertyChanged(nameof(this.X));
            this.NotifyPropertyChanged(nameof(this.Y));
            this.NotifyPropertyChanged(nameof(this.Angle));
            this.NotifyPropertyChanged(nameof(this.Index));
        }
    }
}
