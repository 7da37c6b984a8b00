/*
 * Maps a polygon's host state onto the line-style and fill contracts. Width, solid and transparent
 * flags are read from and written to the polygon. The line and fill colors alias the base Color
 * and AreaColor properties. The Show members are virtual, so a derived class can override which
 * controls the panel offers.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a polygon and the shapes drawn through vertices (polylines,
    /// wires, buses): its border and fill. The border is the object's color, the fill its area
    /// color.
    /// </summary>
    public class SchPolygonDataObject : SchGraphicalObjectDataObject, ILineStyleDataObject, IFillDataObject
    {
        public SchPolygonDataObject() { }

        public SchPolygonDataObject(ISch_Polygon parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        protected new ISch_Polygon ParentObject => base.ParentObject as ISch_Polygon;

        public override int ObjectId => (int)TObjectId.ePolygon;

        public string LineStyleName => "Line Style";

        /// <summary>
        /// False hides the line-visibility toggle for this class.
        /// </summary>
        public virtual bool ShowLineStyleVisible => false;

        /// <summary>A polygon always draws its border.</summary>
        public virtual bool IsLineVisible { get; set; } = true;

        public bool ShowLineWidth => true;

        public TSize LineWidth
        {
            get => ParentObject.GetState_LineWidth();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_LineWidth(val), value);
                OnPropertyChanged();
            }
        }

        public uint LineColor
        {
            // Line color and Color are one value, so a change through either is seen through both.
            get => Color;
            set => Color = value;
        }

        public virtual bool ShowIsSolid => true;

        public bool IsSolid
        {
            get => ParentObject.GetState_IsSolid();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_IsSolid(val), value);
                OnPropertyChanged();
            }
        }

        public bool Transparent
        {
            get => ParentObject.GetState_Transparent();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Transparent(val), value);
                OnPropertyChanged();
            }
        }

        public uint FillColor
        {
            // The fill color is the area color; IsSolid and Transparent are separate flags on the
            // polygon.
            get => AreaColor;
            set => AreaColor = value;
        }
    }
}
