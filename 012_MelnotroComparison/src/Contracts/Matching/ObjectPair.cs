/*
 * Two matched items; either side is null when the item has no counterpart.
 */
namespace Melnotro.Comparison.Contracts.Matching
{
    public class ObjectPair<T> where T : class
    {
        public ObjectPair(T obj1, T obj2)
        {
            Obj1 = obj1;
            Obj2 = obj2;
        }

        public T Obj1 { get; }
        public T Obj2 { get; }
    }
}
