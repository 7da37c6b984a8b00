/*
 * Presents a schematic ellipse to the properties panel. Getters read the host ellipse's state on
 * every call, so nothing is cached here. Setters pass the new value through the base class's
 * CallDomainSetter and then raise a change notification. LineColor and FillColor map onto the base
 * class's Color and AreaColor, so the shared line-style and fill editors can work on an ellipse.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for an ellipse: its location, border and fill. The border is the
    /// object's color, the fill its area color.
    /// </summary>
    public class SchEllipseDataObject : SchGraphicalObjectDataObject, ILineStyleDataObject, IFillDataObject
    {
        public SchEllipseDataObject() { }

        public SchEllipseDataObject(ISch_Ellipse parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// The as-cast yields null for any parent that is not an ISch_Ellipse, and every getter
        /// below uses the result without a null check.
        /// </summary>
        protected new ISch_Ellipse ParentObject => base.ParentObject as ISch_Ellipse;

        public override int ObjectId => (int)TObjectId.eEllipse;

        public string LineStyleName => "Line Style";

        /// <summary>
        /// Hides the line-visibility toggle, so IsLineVisible below is never offered for editing.
        /// </summary>
        public bool ShowLineStyleVisible => false;

        /// <summary>
        /// Kept only on this object; nothing in this class passes it to the ellipse.
        /// </summary>
        public bool IsLineVisible { get; set; } = true;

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

        /// <summary>
        /// Line color and the base Color are the same value, so a change through either name
        /// reaches the other.
        /// </summary>
        public uint LineColor
        {
            get => Color;
            set => Color = value;
        }

        public bool ShowIsSolid => true;

        public bool IsSolid
        {
            get => ParentObject.GetState_IsSolid();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_IsSolid(val), value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fill color is the base AreaColor under the name the fill editor uses.
        /// </summary>
        public uint FillColor
        {
            get => AreaColor;
            set => AreaColor = value;
        }

        /// <summary>
        /// Both radii go to the host exactly as given; no range or sign check happens here.
        /// </summary>
        public int Radius
        {
            get => ParentObject.GetState_Radius();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_Radius(val), value);
                OnPropertyChanged();
            }
        }

        public int SecondaryRadius
        {
            get => ParentObject.GetState_SecondaryRadius();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_SecondaryRadius(val), value);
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
    }
}
