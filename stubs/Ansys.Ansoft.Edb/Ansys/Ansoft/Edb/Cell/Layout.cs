// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Layout: the layers, nets, primitives and components of a cell.
using System.Collections.Generic;
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Cell
{
    public class Layout
    {
        private readonly LayerCollection layerCollection = new LayerCollection();

        public List<ObjBase> Objects { get; } = new List<ObjBase>();

        public LayerCollection GetLayerCollection() => layerCollection;

        internal T Add<T>(T obj) where T : ObjBase
        {
            Objects.Add(obj);
            return obj;
        }
    }
}
