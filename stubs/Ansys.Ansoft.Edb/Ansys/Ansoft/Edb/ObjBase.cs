// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.ObjBase: an object held by a database.
namespace Ansys.Ansoft.Edb
{
    public abstract class ObjBase
    {
        public string Name { get; protected set; }

        public string GetName() => Name;

        /// <summary>Each object writes one line when the database is saved.</summary>
        public abstract string Describe();
    }
}
