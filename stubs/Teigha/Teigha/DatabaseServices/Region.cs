// Stand-in for the Teigha library's Teigha.DatabaseServices.Region: a region bounded by curves, exploded into them.
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbRegion")]
    public class Region : Entity
    {
        public List<Entity> Boundary { get; } = new List<Entity>();
        public double Area { get; set; }

        public void Explode(DBObjectCollection entities) => entities.AddRange(Boundary);
    }
}
