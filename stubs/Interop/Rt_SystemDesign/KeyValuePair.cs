// Stand-in for the host's interop struct Rt_SystemDesign.KeyValuePair.
namespace Rt_SystemDesign
{
    public struct KeyValuePair
    {
        public int Key { get; set; }
        public string Value { get; set; }
    }
}
