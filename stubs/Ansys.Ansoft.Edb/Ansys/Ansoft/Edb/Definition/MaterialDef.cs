// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Definition.MaterialDef: a named material with its properties.
using System.Collections.Generic;
using System.Linq;
using Ansys.Ansoft.Edb.Utility;
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Definition
{
    public class MaterialDef : ObjBase
    {
        private readonly Dictionary<MaterialPropertyId, Value> properties = new Dictionary<MaterialPropertyId, Value>();

        public static MaterialDef FindByName(Database database, string name) => database.Find<MaterialDef>(name);

        public static MaterialDef Create(Database database, string name)
        {
            var material = new MaterialDef { Name = name };
            database.Objects.Add(material);
            return material;
        }

        public void SetProperty(MaterialPropertyId id, Value value) => properties[id] = value;

        public bool GetProperty(MaterialPropertyId id, out double value)
        {
            value = properties.TryGetValue(id, out var v) ? v.ToDouble() : 0;
            return properties.ContainsKey(id);
        }

        public override string Describe() => $"material {Name} " + string.Join(" ", properties.Select(p => p.Key + "=" + p.Value));
    }
}
