// Stand-in for the Teigha library's Teigha.DatabaseServices.BulgeVertexCollection: a list of bulge vertices.
using System.Collections.Generic;

namespace Teigha.DatabaseServices
{
    public class BulgeVertexCollection : List<BulgeVertex>
    {
    }
}
