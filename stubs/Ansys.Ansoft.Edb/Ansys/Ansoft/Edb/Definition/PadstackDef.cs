// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Definition.PadstackDef: a named padstack definition.
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Definition
{
    public class PadstackDef : ObjBase
    {
        private PadstackDefData data = PadstackDefData.Create();

        public static PadstackDef FindByName(Database database, string name) => database.Find<PadstackDef>(name);

        public static PadstackDef Create(Database database, string name)
        {
            var definition = new PadstackDef { Name = name };
            database.Objects.Add(definition);
            return definition;
        }

        public void SetData(PadstackDefData padstackData) => data = padstackData;
        public PadstackDefData GetData() => data;

        public override string Describe() => $"padstack {Name} {data.Describe()}";
    }
}
