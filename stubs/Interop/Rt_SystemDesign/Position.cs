// Stand-in for the host's interop struct Rt_SystemDesign.Position.
namespace Rt_SystemDesign
{
    public struct Position
    {
        public double X { get; set; }
        public double Y { get; set; }
        public bool Autoposition { get; set; }
    }
}
