/*
 * Presents a schematic rectangle's size, border and fill as editable properties panel values.
 * Width and Height are worked out from the location and the opposite corner. Their setters move
 * only the corner, so the location stays fixed. Each setter writes through CallDomainSetter and
 * then raises OnPropertyChanged. Border and fill colors are aliases of the inherited Color and
 * AreaColor.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a rectangle and the rectangle-shaped objects (compile masks,
    /// images, round rectangles): its location, border and fill. The border is the object's color,
    /// the fill its area color.
    /// </summary>
    public class SchRectangleDataObject : SchGraphicalObjectDataObject, ILineStyleDataObject, IFillDataObject
    {
        public SchRectangleDataObject() { }

        public SchRectangleDataObject(ISch_Rectangle parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// The base object cast to a rectangle; the accessors below call it directly.
        /// </summary>
        protected new ISch_Rectangle ParentObject => base.ParentObject as ISch_Rectangle;

        public override int ObjectId => (int)TObjectId.eRectangle;

        public string LineStyleName => "Line Style";

        /// <summary>
        /// Virtual, so a derived shape can return its own answer in place of false.
        /// </summary>
        public virtual bool ShowLineStyleVisible => false;

        /// <summary>A rectangle always draws its border; the shapes that may hide it say so themselves.</summary>
        public virtual bool IsLineVisible { get; set; } = true;

        /// <summary>The width and height run from the location to the opposite corner.</summary>
        public int Width
        {
            // Example: a location X of 100 and a corner X of 350 give a width of 250; a corner
            // left of the location gives a negative width.
            get => ParentObject.GetState_Corner().X - ParentObject.GetState_Location().X;
            set
            {
                // Example: setting 300 with a location X of 100 writes corner X 400 and keeps the
                // corner's Y.
                CallDomainSetter(val => ParentObject.SetState_Corner(new rt_basic.TLocation { X = ParentObject.GetState_Location().X + val, Y = ParentObject.GetState_Corner().Y }), value);
                OnPropertyChanged();
            }
        }

        public int Height
        {
            get => ParentObject.GetState_Corner().Y - ParentObject.GetState_Location().Y;
            set
            {
                // Same as Width on the Y axis: the new corner Y is location Y plus the value, and
                // the corner's X is kept.
                CallDomainSetter(val => ParentObject.SetState_Corner(new rt_basic.TLocation { X = ParentObject.GetState_Corner().X, Y = ParentObject.GetState_Location().Y + val }), value);
                OnPropertyChanged();
            }
        }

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
            get => Color;
            // Goes through the inherited Color property, so a border edit behaves the same as a
            // color edit.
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
            get => AreaColor;
            // Goes through the inherited AreaColor property in the same way.
            set => AreaColor = value;
        }
    }
}
