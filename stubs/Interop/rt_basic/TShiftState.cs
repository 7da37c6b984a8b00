// Stand-in for the host's interop enum rt_basic.TShiftState: the keyboard and mouse modifiers of a key press.
namespace rt_basic
{
    public enum TShiftState
    {
    }
}
