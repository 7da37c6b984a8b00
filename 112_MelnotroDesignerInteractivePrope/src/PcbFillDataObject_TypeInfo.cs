/*
 * Declares the fill's constructors, its typed view of the wrapped fill, and its Width, Length and
 * Rotation properties. Each getter reads the fill's state, and each setter writes through
 * CallDomainSetter and then raises the change under its own name.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;
using System.Xml.Serialization;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public partial class PcbFillDataObject
    {
        public PcbFillDataObject()
        {
        }

        public PcbFillDataObject(IPCB_Fill /*t:ParentObject*/ parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// The as-cast yields null if the base holds something other than an IPCB_Fill.
        /// </summary>
        protected new IPCB_Fill /*t:ParentObject*/ ParentObject { get => base.ParentObject as IPCB_Fill/*t:ParentObject*/; }

        /// <summary>
        /// Per-type identifier, excluded from XML serialization.
        /// </summary>
        [XmlIgnore]
        public override int ObjectId => 6;

        #region Properties

        /// <summary>
        /// Width and Length are integers passed to and from the fill unchanged, with no conversion
        /// or range check in this class.
        /// </summary>
        public int Width
        {
            get => GetWidth();
            set => SetWidth(value);
        }

        public int Length
        {
            get => GetLength();
            set => SetLength(value);
        }

        public double Rotation
        {
            get => GetRotation();
            set => SetRotation(value);
        }
        #endregion

        #region Parent overrides

        private int GetWidth() => ParentObject.GetState_Width()/*tx:Width*/;

        private void SetWidth(/*t:Integer*/ int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_Width(val), newValue);
            OnPropertyChanged(nameof(Width));
        }

        private int GetLength() => ParentObject.GetState_Length()/*tx:Length*/;

        private void SetLength(/*t:Integer*/ int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_Length(val), newValue);
            OnPropertyChanged(nameof(Length));
        }

        private double GetRotation() => ParentObject.GetState_Rotation()/*tx:Rotation*/;

        private void SetRotation(/*t:double*/ double newValue)
        {
            CallDomainSetter<double>(val => ParentObject.SetState_Rotation(val), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        #endregion
    }
}
