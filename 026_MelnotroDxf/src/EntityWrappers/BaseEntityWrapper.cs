/*
 * Holds one Teigha entity plus any child entities a subclass creates, and answers name and layer
 * queries from it. It owns their lifetime: Dispose frees the children first, then the wrapped
 * entity.
 */
using RT_ExpImpDxf;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    /// <summary>
    /// A base wrapper for Teigha Entity objects.
    /// </summary>
    public class BaseEntityWrapper : IAcadEntity, IDisposable
    {
        /// <summary>
        /// Filled by subclasses, such as RegionWrapper's Explode, with entities that exist only
        /// through this wrapper, so Dispose can free them.
        /// </summary>
        protected List<Entity> ChildEntities { get; private set; } = new List<Entity>();
        Entity original;

        public BaseEntityWrapper(Entity original) => this.original = original;

        public void Dispose()
        {
            if (ChildEntities != null)
            {
                foreach (var entity in ChildEntities)
                    entity.Dispose();
                // Nulling both references makes a second Dispose call do nothing.
                ChildEntities = null;
            }
            original?.Dispose();
            original = null;
        }

        public string GetEntityName() => Tools.WrapperAttributeReader.GetEntityName(original);
        public string GetLayer() => original.Layer;
        public DBObject Unwrap() => original;
    }
}
