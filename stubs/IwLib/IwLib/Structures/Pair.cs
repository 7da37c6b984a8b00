// Stand-in for the IwLib library's IwLib.Structures.Pair<T1, T2> (not served): two values kept together.
namespace IwLib.Structures
{
    public class Pair<T1, T2>
    {
        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; set; }

        public T2 Second { get; set; }
    }
}
