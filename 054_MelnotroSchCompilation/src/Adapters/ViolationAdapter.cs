/*
 * Carries one violation found on a compiled document. Its kind, level, message and violation
 * manager are all fixed when the adapter is made, and the DDM queries only return them.
 */
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>A violation of a compiled document as the DDM sees it: its kind, level and message.</summary>
    public class ViolationAdapter : BaseAdapter, IViolation
    {
        private readonly DocumentAdapter ownerDocument;
        private readonly TErrorLevel errorLevel;
        private readonly string description;

        public ViolationAdapter(Layer3Id id, DocumentAdapter ownerDocument, IViolationManager violationManager, TErrorKind errorKind,
            TErrorLevel errorLevel, string description)
            : base(id)
        {
            this.ownerDocument = ownerDocument;
            ViolationManager = violationManager;
            ErrorKind = errorKind;
            this.errorLevel = errorLevel;
            // A null description becomes empty text, so neither descriptor method below returns
            // null. Both return the same text.
            this.description = description ?? string.Empty;
        }

        public IViolationManager ViolationManager { get; }

        public TErrorKind ErrorKind { get; }

        internal override IDMObjectType ObjectType() => IDMObjectType.eViolation;

        public override string DM_LongDescriptorString() => description;

        public override IDocument DM_OwnerDocument() => ownerDocument;

        /// <summary>
        /// A violation reports the document object kind, not a kind of its own.
        /// </summary>
        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.cTWorkspaceObject_Document;

        public TErrorLevel DM_ErrorLevel() => errorLevel;

        public TErrorKind DM_ErrorKind() => ErrorKind;

        public string DM_DescriptorString() => description;
    }
}
