// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Database: a database of definitions and cells, saved as a folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ansys.Ansoft.Edb
{
    public class Database
    {
        private readonly string path;

        private Database(string path)
        {
            this.path = path;
        }

        public List<ObjBase> Objects { get; } = new List<ObjBase>();

        public static Database Create(string path) => new Database(path);

        public T Find<T>(string name) where T : ObjBase => Objects.OfType<T>().FirstOrDefault(o => o.Name == name);

        /// <summary>Writes edb.def in the database folder, one line an object.</summary>
        public void Save()
        {
            Directory.CreateDirectory(path);
            File.WriteAllLines(System.IO.Path.Combine(path, "edb.def"), Objects.SelectMany(o => o is Cell.Cell cell ? new[] { o }.Concat(cell.GetLayout().GetLayerCollection().Layers(Cell.LayerTypeSet.AllLayerSet)).Concat(cell.GetLayout().Objects) : new[] { o }).Select(o => o.Describe()));
        }

        public void Close()
        {
        }
    }
}
