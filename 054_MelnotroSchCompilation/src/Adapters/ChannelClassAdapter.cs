using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Represents a channel class adapter.
    /// </summary>
    public class ChannelClassAdapter : ObjectClassAdapter, IChannelClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelClassAdapter"/> class.
        /// </summary>
        /// <param name="id">If a derived class has no DM related interface, we jump directly to <see cref="ObjectClassAdapter"/> where there is no ID present. So it must be forwarded from derived class.</param>
        /// <param name="name">The name of the object class.</param>
        /// <param name="ownerDocument">Owner document.</param>
        public ChannelClassAdapter(Layer3Id id, string name, DocumentFlattenedAdapter ownerDocument)
            : base(id, name, ownerDocument)
        {
        }

        /// <summary>
        /// Distinguishes channel classes from component classes that share ObjectClassAdapter.
        /// </summary>
        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eChannelClass;
        }

        /// <summary>
        /// Adds a member document physical to a channel class.
        /// </summary>
        /// <param name="docPhysical">The document physical to add.</param>
        /// <param name="docPhysicalName">The name of the document physical to add.</param>
        public void AddDocumentPhysical(DocumentPhysicalAdapter docPhysical, string docPhysicalName)
        {
            // Members are added with an explicit name, which can differ from the document's own
            // name.
            AddMember(docPhysical, docPhysicalName);
        }

        /// <summary>
        /// Gets the workspace object type Id.
        /// </summary>
        /// <returns>A value from the <see cref="TWorkspaceObjectId"/> enum.</returns>
        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eObject_ChannelClass;
        }

        /// <summary>
        /// Gets a long object description.
        /// </summary>
        /// <returns><c>Non-empty</c> description string.</returns>
        public override string DM_LongDescriptorString()
        {
            // Example: a base description "Ch" becomes "Channel Class [Ch]".
            return $"Channel Class [{base.DM_LongDescriptorString()}]";
        }
    }
}
