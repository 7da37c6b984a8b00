// Stand-in for the Teigha library's Teigha.DatabaseServices.BlockTableRecord: a block: its entities and origin.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        private readonly List<Entity> entities = new List<Entity>();

        public string Name { get; set; }
        public Point3d Origin { get; set; }

        /// <summary>
        /// Only keeps the entity in a list and returns nothing, unlike Teigha, where it adds the
        /// entity to the database and returns its new ObjectId.
        /// </summary>
        public void AppendEntity(Entity entity) => entities.Add(entity);

        public IEnumerator<ObjectId> GetEnumerator() => entities.Select(e => e.ObjectId).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
