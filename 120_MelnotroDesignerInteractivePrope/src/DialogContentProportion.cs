/*
 * Enums choosing a dialog's left/right width split and which content side scrolls.
 */
namespace Melnotro.Designer.InteractiveProperties.Views
{
    public enum DialogContentProportion
    {
        LeftMoreThanRight,
        Equals,
        RightMoreThanLeft,
    }

    public enum DialogContentScroll
    {
        Left,
        Rigth,
        Both
    }
}
