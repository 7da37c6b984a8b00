// Stand-in for the host's interop struct Rt_Schematic.TObjectSet.
namespace Rt_Schematic
{
    public struct TObjectSet
    {
        public TObjectSet(params TObjectId[] ids)
        {
            Ids = ids;
        }

        public TObjectId[] Ids { get; }

        public bool ContainsValue(TObjectId id) => Ids != null && System.Array.IndexOf(Ids, id) >= 0;
    }
}
