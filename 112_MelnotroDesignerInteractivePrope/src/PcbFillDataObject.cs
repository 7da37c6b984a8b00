/*
 * Exposes a PCB fill as a property object covering location, area and type identity, on top of the
 * keepout support inherited from its base. For a fill in a PCB library that is not placed on a
 * board, location is shifted by LibraryBoardOrigin on read and shifted back on write, so a value
 * written and then read comes back unchanged. Keepout fills report their own object type id
 * instead of the base one.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using System;
using System.Xml.Serialization;

using EnumIPCB_Layer = Basic.TV7_Layer;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    [XmlRoot(nameof(PcbFillDataObject))]
    public partial class PcbFillDataObject : PcbKeepoutPrimitiveDataObject, IPcbPrimitiveWithRotation, IPcbTrackWidthDataObject, IMeasurementSystemProvider, IPcbTrackLengthDataObject, IAreaObject
    {
        #region Data access overloads

        /// <summary>
        /// Example: a stored X of 250 with LibraryBoardOrigin 1000 reads as 1250, and writing 1500
        /// stores 500. Fills on a board, or outside a library, read and write the raw value. The
        /// same LibraryBoardOrigin applies to Y.
        /// </summary>
        protected override int GetLocationX()
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
                return ParentObject.GetState_LocationX() + LibraryBoardOrigin;

            return ParentObject.GetState_LocationX()/*tx:this.X*/;
        }

        protected override int GetLocationY()
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
                return ParentObject.GetState_LocationY() + LibraryBoardOrigin;

            return ParentObject.GetState_LocationY()/*tx:this.Y*/;
        }

        protected override void SetLocationX(int newValue)
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                ParentObject.SetState_LocationX(newValue - LibraryBoardOrigin);
                return;
            }

            ParentObject.SetState_LocationX(newValue)/*tx:this.X*/;
        }

        protected override void SetLocationY(int newValue)
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                ParentObject.SetState_LocationY(newValue - LibraryBoardOrigin);
                return;
            }

            ParentObject.SetState_LocationY(newValue)/*tx:this.Y*/;
        }

        #endregion

        #region IAreaObject Members

        public double Area
        {
            // Zero when the fill does not implement IPCB_AreaCalculation.
            get => (ParentObject as IPCB_AreaCalculation)?.GetState_Area() ?? 0;
        }

        public decimal ObjectArea
        {
            // Convert.ToDecimal throws OverflowException for NaN, infinity, or a value beyond the
            // range of decimal.
            get => Convert.ToDecimal(Area);
        }

        #endregion

        public bool IsInEditPadMode => Helpers.PcbHelper.Pad.IsCustomMaskInEditMode(ParentObject, Layer);

        // there's currently no such concept for fills and this property is being coded as part of PcbGraphicalObjectDataObject which a lot of subclasses use
        public bool IsEditableLength => true;

        #region ISupportObjectTypes
        /// <summary>
        /// Keepout fills get a separate type id so they can be told apart from ordinary fills;
        /// non-keepout fills use the base id.
        /// </summary>
        public override Guid ObjectTypeId
        {
            get
            {
                if (!this.Keepout)
                    return base.ObjectTypeId;

                return PcbFillKeepOutDataObjectType;
            }
        }

        /// <summary>
        /// Shared by every instance and returned by ObjectTypeId for keepout fills.
        /// </summary>
        public static Guid PcbFillKeepOutDataObjectType = new Guid("caec6594-3446-45f7-89f7-66abfbc2bce1");

        #endregion
    }
}
