/*
 * Represents a harness definition as a local net. It takes its signal and owner-document lookup
 * from NetAdapter and adds a HarnessSignalContext, which supplies the harness type. The net name,
 * full name and calculated name are all null. Compare orders such nets by base fields, then by
 * full signal name, then by the general net comparison.
 */
using System;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class HarnessNetAdapter : NetAdapter
    {
        #region Member Variables

        private readonly HarnessSignalContext signalContext;

        #endregion

        #region Constructors & Dispose

        public HarnessNetAdapter(Layer3Id id, SignalInfo signal, Func<SignalInfo, DocumentBaseAdapter> ownerDocumentProvider,
            HarnessSignalContext signalContext) : base(id, signal, ownerDocumentProvider)
        {
            // Every harness net built from a signal starts with Index set to -1; the protected
            // copy constructor instead leaves Index to base(id, harnessNet).
            Index = -1;
            this.signalContext = signalContext;
        }

        protected HarnessNetAdapter(Layer3Id id, HarnessNetAdapter harnessNet) : base(id, harnessNet)
        {
            // The copy shares the same context object as the source, so both report the same
            // harness type.
            signalContext = harnessNet.signalContext;
        }

        #endregion

        public static int Compare(HarnessNetAdapter harnessNet1, HarnessNetAdapter harnessNet2)
        {
            // Base fields decide first. Ties fall to the full signal name, compared so that
            // embedded numbers sort by value, and then to NetBaseAdapter.Compare.
            int result = Compare(harnessNet1, (BaseAdapter) harnessNet2);
            if (result != 0)
            {
                return result;
            }

            result = AlphaNumericComparatorFast.Instance.Compare(harnessNet1.Signal.FullNameInfo.FullName, harnessNet2.Signal.FullNameInfo.FullName);
            if (result != 0)
            {
                return result;
            }

            return NetBaseAdapter.Compare(harnessNet1, harnessNet2);
        }

        #region NetAdapter Implementation

        public override string DM_LongDescriptorString()
        {
            return "Harness Definition in " + DM_OwnerDocumentName();
        }

        public override TNetScope DM_Scope()
        {
            return TNetScope.eNetScope_Local;
        }

        public override string DM_CalculatedNetName()
        {
            return null;
        }

        public override bool DM_IsLocal()
        {
            return true;
        }

        public override string DM_NetName()
        {
            return null;
        }

        public override string DM_FullNetName()
        {
            return null;
        }

        /// <summary>
        /// A harness net is not a bus, so the width is -1.
        /// </summary>
        public override int DM_BusWidth()
        {
            return -1;
        }

        /// <summary>
        /// Read from the shared signal context on every call.
        /// </summary>
        public override string DM_HarnessType()
        {
            return signalContext.HarnessType;
        }

        #endregion
    }
}
