/*
 * Builds a schematic process action that creates further actions of its own type and holds one
 * pending TransactionDetails value, which SetTransactionDetails stores and TakeTransactionDetails
 * hands over once.
 */
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.DesignUtils;
using Melnotro.Sch.Layer2Base.Utils;

namespace Melnotro.Sch.Core.ProjectUtils
{
    public class SchProcessAction : ProcessAction
    {
        /// <summary>
        /// Returns a SchProcessAction for the given paths, so actions made through this factory
        /// keep this type.
        /// </summary>
        protected override ProcessAction CreateProcessAction(string projectPath, string documentFullPath) =>
            new SchProcessAction(projectPath, documentFullPath);

        public SchProcessAction(string projectPath = null, string documentFullPath = null)
            : base(projectPath, documentFullPath)
        {
        }

        public SchProcessAction(ISchDataContainer dataSheet)
            : base(dataSheet)
        {
        }

        /// <summary>
        /// Single shared instance, so any details set on it are seen by every caller.
        /// </summary>
        public static readonly SchProcessAction SchEmpty = new SchProcessAction();

        private TransactionDetails transactionDetails;

        public void SetTransactionDetails(TransactionDetails transactionDetails) => this.transactionDetails = transactionDetails;

        /// <summary>
        /// Take-once read: the stored details are returned and the field cleared, so a second call
        /// gives TransactionDetails.Empty until SetTransactionDetails runs again.
        /// </summary>
        public TransactionDetails TakeTransactionDetails()
        {
            if (transactionDetails == null)
            {
                return TransactionDetails.Empty;
            }

            var details = transactionDetails;
            transactionDetails = null;

            return details;
        }
    }
}
