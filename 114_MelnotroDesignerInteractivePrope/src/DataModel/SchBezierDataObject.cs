/*
 * Exposes a schematic Bezier curve's line width, solid fill and transparency as editable
 * properties. Each getter reads the value straight from the wrapped ISch_Bezier. Each setter
 * writes through CallDomainSetter, then raises a change notification. Line colour maps onto the
 * inherited Color. Fixed flags make the line-style interface show a width field but hide the style
 * selector.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchBezierDataObject : SchGraphicalObjectDataObject, ILineStyleDataObject
    {
        #region Properties

        /// <summary>
        /// Fixed label that the line-style interface shows beside the width value for curves.
        /// </summary>
        public string LineStyleName { get { return "Curve Width"; } }
        public bool ShowLineStyleVisible { get { return false; } }
        /// <summary>
        /// This is the only line-style member kept on this object itself; it is never forwarded to
        /// the Bezier.
        /// </summary>
        public bool IsLineVisible { get; set; }
        public bool ShowLineWidth { get { return true; } }
        /// <summary>
        /// Alias for the inherited Color, so both names read and write the same value.
        /// </summary>
        public uint LineColor
        {
            get { return Color; }
            set { Color = value; }
        }

        public SchBezierDataObject() { }

        public SchBezierDataObject(ISch_Bezier parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }
        #endregion

        #region Interface Properties

        /// <summary>
        /// The as cast gives null when the stored parent is not an ISch_Bezier. The state accessors
        /// below therefore need a Bezier parent.
        /// </summary>
        protected ISch_Bezier ParentObject { get { return base.ParentObject as ISch_Bezier; } }

        /// <summary>
        /// Gets the object identifier of the schematic par object that this data model represents. This value
        /// is used during mate data model query. SCH_ObjectId enums are used to specify the value.
        /// </summary>
        public override int ObjectId
        {
            get
            {
                return (int)TSCH_ObjectId.eSch_Bezier;
            }
        }

        public TSize LineWidth
        {
            get
            {
                return GetLineWidth();
            }
            set
            {
                SetLineWidth(value);
            }
        }

        public bool IsSolid
        {
            get
            {
                return GetIsSolid();
            }
            set
            {
                SetIsSolid(value);
            }
        }

        public bool Transparent
        {
            get
            {
                return GetTransparent();
            }
            set
            {
                SetTransparent(value);
            }
        }

        #endregion

        #region Helper Methods

        private TSize GetLineWidth()
        {
            return ParentObject.GetState_LineWidth();
        }

        /// <summary>
        /// The domain write comes first, then the notification, so listeners re-reading LineWidth
        /// get the value now held by the Bezier.
        /// </summary>
        private void SetLineWidth(TSize newValue)
        {
            CallDomainSetter(val => { ParentObject.SetState_LineWidth(val); }, newValue);
            OnPropertyChanged(nameof(LineWidth));
        }

        private bool GetIsSolid()
        {
            return ParentObject.GetState_IsSolid();
        }

        private void SetIsSolid(bool newValue)
        {
            // This uses the same write-then-notify order as SetLineWidth.
            CallDomainSetter(val => { ParentObject.SetState_IsSolid(val); }, newValue);
            OnPropertyChanged(nameof(IsSolid));
        }

        private bool GetTransparent()
        {
            return ParentObject.GetState_Transparent();
        }

        private void SetTransparent(bool newValue)
        {
            // Listeners are told about Transparent only after the Bezier state has been set.
            CallDomainSetter(val => { ParentObject.SetState_Transparent(val); }, newValue);
            OnPropertyChanged(nameof(Transparent));
        }
        #endregion
        #region Command Methods

        #endregion
    }
}
