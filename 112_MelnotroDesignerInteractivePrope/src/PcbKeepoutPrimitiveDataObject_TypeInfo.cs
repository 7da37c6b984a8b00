/*
 * Declares the constructors, a typed view of the wrapped primitive, and the keepout properties:
 * the Keepout flag plus per-object restrictions for tracks, vias, copper, SMD pads and
 * through-hole pads. Keepout is read from and written to the primitive's own state, while each
 * restriction flag goes through the primitive viewed as IPCB_KeepoutRestrictions. Every setter
 * writes through CallDomainSetter and then raises a change under its own property name. The value
 * of Keepout decides which layers GetAvailableLayers offers.
 */
using System;
using System.Xml.Serialization;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    [XmlRoot(nameof(PcbKeepoutPrimitiveDataObject))]
    public partial class PcbKeepoutPrimitiveDataObject
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances.
        /// </summary>
        public PcbKeepoutPrimitiveDataObject()
        {
        }

        public PcbKeepoutPrimitiveDataObject(IPCB_Primitive parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Typed view of the base ParentObject; null if the base holds no IPCB_Primitive.
        /// </summary>
        protected new IPCB_Primitive ParentObject { get => base.ParentObject as IPCB_Primitive; }

        /// <summary>
        /// Zero here; subclasses such as the fill override it with their own identifier.
        /// </summary>
        [XmlIgnore]
        public override int ObjectId => 0;

        #region Properties

        /// <summary>
        /// The main keepout flag. The restriction flags below are read and written separately, and
        /// this setter does not change them.
        /// </summary>
        public bool Keepout
        {
            get => GetKeepout();
            set => SetKeepout(value);
        }

        /// <summary>
        /// The wrapped primitive must implement IPCB_KeepoutRestrictions. Otherwise the as-cast
        /// gives null, and reading or writing any restriction flag throws NullReferenceException.
        /// </summary>
        public bool IsKeepoutForTrack
        {
            get => GetIsKeepoutForTrack();
            set => SetIsKeepoutForTrack(value);
        }

        public bool IsKeepoutForVia
        {
            get => GetIsKeepoutForVia();
            set => SetIsKeepoutForVia(value);
        }

        public bool IsKeepoutForCopper
        {
            get => GetIsKeepoutForCopper();
            set => SetIsKeepoutForCopper(value);
        }

        public bool IsKeepoutForSmdPad
        {
            get => GetIsKeepoutForSmdPad();
            set => SetIsKeepoutForSmdPad(value);
        }

        public bool IsKeepoutForThPad
        {
            get => GetIsKeepoutForThPad();
            set => SetIsKeepoutForThPad(value);
        }
        #endregion

        #region Parent overrides

        private bool GetKeepout() => ParentObject.GetState_IsKeepout()/*tx:Keepout*/;

        private void SetKeepout(/*t:Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetState_IsKeepout(val), newValue);
            OnPropertyChanged(nameof(Keepout));
        }

        /// <summary>
        /// Each restriction getter queries the primitive on every read; nothing is cached on this
        /// object.
        /// </summary>
        private bool GetIsKeepoutForTrack() => (ParentObject as IPCB_KeepoutRestrictions)./*t:Keepout*/GetState_IsKeepoutForTrack()/*tx:IsKeepoutForTrack*/;

        private void SetIsKeepoutForTrack(/*t:Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => (ParentObject as IPCB_KeepoutRestrictions).SetState_IsKeepoutForTrack(val), newValue);
            OnPropertyChanged(nameof(IsKeepoutForTrack));
        }

        private bool GetIsKeepoutForVia() => (ParentObject as IPCB_KeepoutRestrictions)./*t:Keepout*/GetState_IsKeepoutForVia()/*tx:IsKeepoutForVia*/;

        private void SetIsKeepoutForVia(/*t:Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => (ParentObject as IPCB_KeepoutRestrictions).SetState_IsKeepoutForVia(val), newValue);
            OnPropertyChanged(nameof(IsKeepoutForVia));
        }

        private bool GetIsKeepoutForCopper() => (ParentObject as IPCB_KeepoutRestrictions)./*t:Keepout*/GetState_IsKeepoutForCopper()/*tx:IsKeepoutForCopper*/;

        private void SetIsKeepoutForCopper(/*t:Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => (ParentObject as IPCB_KeepoutRestrictions).SetState_IsKeepoutForCopper(val), newValue);
            OnPropertyChanged(nameof(IsKeepoutForCopper));
        }

        /// <summary>
        /// SmdPad and ThPad map to the primitive's SMDPad and THPad state.
        /// </summary>
        private bool GetIsKeepoutForSmdPad() => (ParentObject as IPCB_KeepoutRestrictions)./*t:Keepout*/GetState_IsKeepoutForSMDPad()/*tx:IsKeepoutForSmdPad*/;

        private void SetIsKeepoutForSmdPad(/*t:Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => (ParentObject as IPCB_KeepoutRestrictions).SetState_IsKeepoutForSMDPad(val), newValue);
            OnPropertyChanged(nameof(IsKeepoutForSmdPad));
        }

        private bool GetIsKeepoutForThPad() => (ParentObject as IPCB_KeepoutRestrictions)./*t:Keepout*/GetState_IsKeepoutForTHPad()/*tx:IsKeepoutForThPad*/;

        private void SetIsKeepoutForThPad(/*t:Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => (ParentObject as IPCB_KeepoutRestrictions).SetState_IsKeepoutForTHPad(val), newValue);
            OnPropertyChanged(nameof(IsKeepoutForThPad));
        }

        #endregion
    }
}
