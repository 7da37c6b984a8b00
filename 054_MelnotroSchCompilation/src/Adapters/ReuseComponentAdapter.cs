/*
 * Pairs a component adapter from a flattened document with a snippet component unique id and the
 * owning document. Its description prefixes "Reuse " to the wrapped component's own description.
 */
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class ReuseComponentAdapter : BaseAdapter, IReuseComponent
    {
        private readonly ComponentAdapter component;
        private readonly string snippetComponentUniqueId;

        private readonly DocumentFlattenedAdapter ownerDocument;

        public ReuseComponentAdapter(Layer3Id id, ComponentAdapter component, string snippetComponentUniqueId, DocumentFlattenedAdapter ownerDocument) : base(id)
        {
            this.component = component;
            this.snippetComponentUniqueId = snippetComponentUniqueId;
            this.ownerDocument = ownerDocument;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eReuseComponent;

        /// <summary>
        /// For example, a component describing itself as "X" gives "Reuse X". The wrapped component
        /// must be non-null here.
        /// </summary>
        public override string DM_LongDescriptorString() => "Reuse " + component.DM_LongDescriptorString();
        public override IDocument DM_OwnerDocument() => ownerDocument;
        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eReuseComponent;

        public IComponent DM_Component() => this.component;

        public string DM_SnippetComponentUniqueID() => snippetComponentUniqueId;
    }
}
