/*
 * Base for design objects that belong to a schematic through a chain of owners; the schematic
 * queries climb OwnerObject until they reach a SchematicData.
 */
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public abstract class CoreObject : IdentifiableObject, ICoreObject
    {
        public CoreObject OwnerObject { get; private set; }

        protected CoreObject(Layer2Id id)
            : base(id)
        {
        }

        /// <summary>
        /// OwnerObject is not taken over; callers set it with SetOwner.
        /// </summary>
        protected CoreObject(CoreObject coreObject)
            : base(coreObject)
        {
        }

        public void SetOwner(CoreObject owner)
        {
            OwnerObject = owner;
        }

        /// <summary>
        /// Looks the schematic up by id in the given collection instead of returning the instance
        /// reached through the owners.
        /// </summary>
        public SchematicData GetSchematic(ProjectData projectOwner)
        {
            return projectOwner.Schematics.Get(GetSchematicId());
        }

        public SchematicData GetSchematic(ISchematicsCollection schematics)
        {
            return schematics.Get(GetSchematicId());
        }

        /// <summary>
        /// Returns null when the chain ends without a SchematicData, and the getters below then
        /// throw a NullReferenceException.
        /// </summary>
        protected virtual SchematicData GetSchematic()
        {
            return OwnerObject is SchematicData schematic ? schematic : OwnerObject?.GetSchematic();
        }

        public virtual Layer2Id GetSchematicId()
        {
            return GetSchematic().Id;
        }

        public virtual string GetSchematicFilePath()
        {
            return GetSchematic().GetFilePath();
        }

        public virtual string GetSchematicName()
        {
            return GetSchematic().GetName();
        }

        public virtual Rt_Schematic.TUnitSystem GetSchematicDisplaySystem()
        {
            return GetSchematic().GetDisplaySystem();
        }
    }
}
