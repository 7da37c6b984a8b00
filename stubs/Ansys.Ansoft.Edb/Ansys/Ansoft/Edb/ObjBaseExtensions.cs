// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.ObjBaseExtensions: the null test of objects that a find returns.
namespace Ansys.Ansoft.Edb
{
    public static class ObjBaseExtensions
    {
        public static bool IsNull(this ObjBase obj) => obj == null;
    }
}
