/*
 * Wraps a PCB net for display, giving its name, an optional net class, and the net itself only
 * when the wrapped object refers to a live native object.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbNetInterfaceWrapper : BaseExtrernalInterfaceWrapper
    {

        public PcbNetInterfaceWrapper(object wrappedObject) : base(wrappedObject)
        {
        }
        public PcbNetInterfaceWrapper(string emptyValue) : base(emptyValue) {}

        public PcbNetInterfaceWrapper(object wrappedObject, string netClass) : base(wrappedObject)
        {
            NetClass = netClass;
        }

        public override string ToString()
        {
           return Name;
        }

        public string Name
        {
            get
            {
                var wrappedNet = WrappedObject as IPCB_Net;
                // An invalid or non-net wrapped object shows EmptyValue. A valid net whose name is
                // null shows "N/A".
                return !IsValidObject(wrappedNet) ? EmptyValue : wrappedNet?.GetState_Name()??"N/A";
            }
        }

        /// <summary>
        /// Set only by the constructor that takes a net class; null otherwise.
        /// </summary>
        public string NetClass { get; private set; }

        /// <summary>
        /// A net whose native address is zero counts as invalid, the same as null.
        /// </summary>
        bool IsValidObject(IPCB_Net netObject)
        {
            if (netObject == null) return false;
            return !(netObject.I_ObjectAddress() == IntPtr.Zero);
        }

        /// <summary>
        /// Callers get null rather than a net with a zero native address.
        /// </summary>
        public IPCB_Net GetWrappedNet()
        {
            var wrappedNet = WrappedObject as IPCB_Net;
            return IsValidObject(wrappedNet) ? wrappedNet : null;
        }
    }
}
