using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Represents a component class adapter.
    /// </summary>
    public class ComponentClassAdapter : ObjectClassAdapter, IDDMComponentClass
    {
        /// <summary>
        /// Gets or sets a room where the component class is placed.
        /// </summary>
        public RoomAdapter Room { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentClassAdapter"/> class.
        /// </summary>
        /// <param name="id">If a derived class has no DM related interface, we jump directly to <see cref="ObjectClassAdapter"/> where there is no ID present. So it must be forwarded from derived class.</param>
        /// <param name="name">The name of the object class.</param>
        /// <param name="ownerDocument">Owner document.</param>
        public ComponentClassAdapter(Layer3Id id, string name, DocumentBaseAdapter ownerDocument)
            : base(id, name, ownerDocument)
        {
        }

        /// <summary>
        /// Distinguishes component classes from other ObjectClassAdapter types.
        /// </summary>
        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eComponentClass;
        }

        /// <summary>
        /// Adds a member instance of an ISchDataComponent object to a component class.
        /// </summary>
        /// <param name="component">The component to add.</param>
        /// <param name="componentName">The name of the component to add.</param>
        public void AddComponent(ComponentAdapter component, string componentName)
        {
            AddMember(component, componentName);
        }

        /// <summary>
        /// Gets the workspace object type Id.
        /// </summary>
        /// <returns>A value from the <see cref="TWorkspaceObjectId"/> enum.</returns>
        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eObject_ComponentClass;
        }

        /// <summary>
        /// [DDM Interface] Gets the room.
        /// </summary>
        /// <returns>The room.</returns>
        public IDDMRoom GetRoom()
        {
            // Null until Room is assigned.
            return Room;
        }
    }
}
