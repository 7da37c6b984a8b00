// Stand-in for the host's interop enum Rt_Comments.Interfaces.TPopupHorizontalAlignment (phaLeft and Left are other spellings of thpoLeft, Right of thpoRight).

namespace Rt_Comments.Interfaces
{
    public enum TPopupHorizontalAlignment
    {
        Default,
        thpoLeft,
        thpoRight,
        phaLeft = thpoLeft,
        Left = thpoLeft,
        Right = thpoRight
    }
}
