// Stand-in for the host's interop enum Basic.TSchKeyboardCursorType.
namespace Basic
{
    public enum TSchKeyboardCursorType
    {
        eSchCursor_Default,
        eSchCursor_Move,
        eSchCursor_DragHandle,
        eSchCursor_SizeNWSE,
        eSchCursor_SizeNESW,
        eSchCursor_SizeWE,
        eSchCursor_SizeNS
    }
}
