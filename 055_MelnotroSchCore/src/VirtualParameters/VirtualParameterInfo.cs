/*
 * Plain settable holder for a text, a uint color and a hidden flag.
 */
namespace Melnotro.Sch.Core.VirtualParameters
{
    internal class VirtualParameterInfo
    {
        public string Text { get; set; }
        public uint Color { get; set; }
        public bool IsHidden { get; set; }
    }
}
