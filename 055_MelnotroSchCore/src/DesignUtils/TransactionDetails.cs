/*
 * Pairs the connection linker from before a transaction with the list of objects it affected, so
 * both are kept with the stored transaction.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// Additional transaction details stored along with the transaction.
    /// </summary>
    public class TransactionDetails
    {
        public ConnectionLinker OldConnectionLinker { get; }
        public IReadOnlyList<AffectedObjectInfo> AffectedObjectsInfos { get; }

        private TransactionDetails()
            : this(new ConnectionLinker((CoreObject)null), new List<AffectedObjectInfo>())
        {
        }

        public TransactionDetails(ConnectionLinker oldConnectionLinker,
            IReadOnlyList<AffectedObjectInfo> affectedObjectsInfos)
        {
            OldConnectionLinker = oldConnectionLinker;
            AffectedObjectsInfos = affectedObjectsInfos;
        }

        /// <summary>
        /// Shared default built from a linker over a null object and an empty list; every use of
        /// Empty refers to this one instance.
        /// </summary>
        public static readonly TransactionDetails Empty = new TransactionDetails();
    }
}
