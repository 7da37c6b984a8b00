using System;
using System.ComponentModel.Composition;

using Melnotro.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;



namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbArcDataObject : PcbKeepoutPrimitiveDataObject, IPcbTrackWidthDataObject

    {
        #region Properties

        /// <summary>Get or set DataObject's X coordinate.</summary>
        /// <value>the x coordinate of the DataObject's reference point.</value>
        protected override Int32 GetLocationX()
        {          
            // Library primitives not placed on a board store their centre relative to the library
            // origin, so LibraryBoardOrigin is added for display; board objects are shown as
            // stored.
            return IsInPcbLibrary && !ParentObject.GetState_InBoard() ? ParentObject.GetState_CenterX() + LibraryBoardOrigin : ParentObject.GetState_CenterX();
        }
     

        /// <summary>Get or set DataObject's Y coordinate.</summary>
        /// <value>the y coordinate of the DataObject's reference point.</value>
        protected override Int32 GetLocationY() 
        {         
            return IsInPcbLibrary && !ParentObject.GetState_InBoard() ? ParentObject.GetState_CenterY() + LibraryBoardOrigin : ParentObject.GetState_CenterY();
        }
     

        /// <summary>Get or set DataObject's X coordinate.</summary>
        /// <value>the x coordinate of the DataObject's reference point.</value>
        protected override void SetLocationX(Int32 newValue) 
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                // This mirrors GetLocationX: the origin added for display is subtracted before
                // storing, so a value read and written back round-trips unchanged.
                ParentObject.SetState_CenterX(newValue - LibraryBoardOrigin);
            }
            else
            {
                ParentObject.SetState_CenterX(newValue);
            }

        }
     

        /// <summary>Get or set DataObject's Y coordinate.</summary>
        /// <value>the y coordinate of the DataObject's reference point.</value>
        protected override void SetLocationY(Int32 newValue) 
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                // The same origin subtraction as SetLocationX, which keeps the Y read and write
                // symmetric.
                ParentObject.SetState_CenterY(newValue - LibraryBoardOrigin);
            }
            else
            {
                ParentObject.SetState_CenterY(newValue);
            }
        }
     

        /// <summary> Gets object length</summary>
        public Int32 Length
        {
            get
            {
                // The sweep is taken from StartAngle to EndAngle, and it is normalized before use,
                // so an end angle below the start angle still yields a positive sweep.
                var angle = (EndAngle - StartAngle);

                angle = angle.NormalizeAngle();
                try
                {
                    // Radius is in board units and the normalized sweep is converted to radians,
                    // so the product is the arc length in the same units; e.g. radius 1000 over a
                    // 90 degree sweep gives 1570.8, rounded to 1571.
                    return Convert.ToInt32(Math.Round(Radius * angle.Degrees2Radians()));
                }
                catch (OverflowException)
                {
                    // A product too large for Int32 makes Convert.ToInt32 throw, so the length
                    // saturates at Int32.MaxValue instead of failing the property read.
                    return Int32.MaxValue;
                }
            }
        }
       
        /// <summary>Width (line width)</summary>
        public Int32 Width
        {
            get { return GetWidth(); }
            set { SetWidth(value); }
        }
        #endregion


        /// <summary>
        /// Used only for PCBLib.
        /// We need to know if the pad is in "Edit pad" mode, because the arc has different properties in PAD and IN PAD edit modes
        /// </summary>
        public bool IsInEditPadMode
        {
            get 
            {
                return PcbHelper.Pad.IsCustomMaskInEditMode(ParentObject, Layer);
            }
        }

        /// <summary>
        /// Keepout arcs are excluded from net figures, so their delay, length and resistance all
        /// count as zero.
        /// </summary>
        public override double NetElementIndividualDelay => Keepout ? 0 : PropagationDelay;

        public override long NetElementIndividualLength => Keepout ? 0 : Length;

        public override double NetElementIndividualResistance => Keepout ? 0 : SelectedResistance;

        /// <summary>
        /// Overriding object type id to ensure that user preferences setting for Primitive Colors is applied.
        /// </summary>
        public override Guid ObjectTypeId
        {
            get
            {
                // A keepout arc reports its own type id so it is told apart from ordinary arcs;
                // otherwise the base id applies.
                return Keepout ? PcbArcKeepOutDataObjectType : base.ObjectTypeId;
            }
        }


        #region Implementation
        private Int32 GetWidth()
        {
            return ParentObject.GetState_LineWidth();
        }

        private void SetWidth(Int32 newValue)
        {
            // A negative line width is rejected before it reaches the domain setter.
            if (newValue < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            CallDomainSetter<Int32>(val => ParentObject.SetState_LineWidth(val), newValue);

            // The change notification is raised only after the domain value has been set, so
            // listeners read the updated width.
            OnPropertyChanged(nameof(Width));
        }

        #endregion

        #region Constructor
        /// <summary>
        /// PcbArcDataObject constructor.
        /// </summary>
        /// <param name="parentObject">Underlying design object</param>
        /// <param name="DataObjectHelper">Specifying how the data object should interact with a host property system</param>
        public PcbArcDataObject(IPCB_Arc parentObject, IDataObjectHelper DataObjectHelper) : base(
            parentObject, DataObjectHelper)
        {
        }
        #endregion

        #region Implementation
        protected IPCB_Arc ParentObject
        {
            // The base parent is cast to IPCB_Arc; with any other parent type this yields null and
            // every arc accessor would fail.
            get { return base.ParentObject as IPCB_Arc; } 
        }
        #endregion

        #region Constructor
        /// <summary>
        /// A parameterless constructor, which MEF composition can use; it leaves no parent object
        /// set.
        /// </summary>
        public PcbArcDataObject()
        {
        }
        #endregion


        /// <summary>Object type identifier</summary>
        public static Guid PcbArcKeepOutDataObjectType = new Guid("1919201c-4c0b-4f3b-8383-75e00e41d8a4");

        /// <summary>Object Id</summary>
        public override Int32 ObjectId => 1;

            #region Properties

        /// <summary>Radius</summary>
        public Int32 Radius
        {
            get { return GetRadius(); }
            set { SetRadius(value); }
        }
     
        /// <summary>StartAngle</summary>
        public Double StartAngle
        {
            get { return GetStartAngle(); }
            set { SetStartAngle(value); }
        }
     
        /// <summary>EndAngle</summary>
        public Double EndAngle
        {
            get { return GetEndAngle(); }
            set { SetEndAngle(value); }
        }
        #endregion

        #region Implementation
        private Int32 GetRadius()
        {
            return ParentObject.GetState_Radius();
        }

        private void SetRadius(Int32 newValue)
        {
            // The radius is not range-checked here, unlike Width; any validation is left to the
            // domain setter.
            CallDomainSetter<Int32>(val => ParentObject.SetState_Radius(val), newValue);
            OnPropertyChanged(nameof(Radius));
        }
     
        private Double GetStartAngle()
        {
            return ParentObject.GetState_StartAngle();
        }

        private void SetStartAngle(Double newValue)
        {
            CallDomainSetter<Double>(val => ParentObject.SetState_StartAngle(val), newValue);
            OnPropertyChanged(nameof(StartAngle));
        }
     
        private Double GetEndAngle()
        {
            return ParentObject.GetState_EndAngle();
        }

        private void SetEndAngle(Double newValue)
        {
            CallDomainSetter<Double>(val => ParentObject.SetState_EndAngle(val), newValue);
            OnPropertyChanged(nameof(EndAngle));
        }
        #endregion

    }
}
