using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.Router
{
    /// <summary>
    /// Builds the obstacle map of a schematic as it stands after the pending edits: the stored
    /// objects, less the originals of changed objects, plus their new state.
    /// </summary>
    public class ObstacleBuilder
    {
        public SchematicObstacle Build(SchematicData schematic, IEnumerable<ChangeModel<SchematicObject>> changes)
        {
            var obstacles = SchematicObstacle.Build(schematic);
            foreach (var change in changes)
            {
                if (change.OrgObject != null)
                {
                    obstacles.Remove(change.OrgObject);
                }

                if (change.NewObject != null)
                {
                    obstacles.Add(change.NewObject);
                }
            }

            return obstacles;
        }
    }
}
