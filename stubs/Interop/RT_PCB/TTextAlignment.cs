// Stand-in for the host's interop enum RT_PCB.TTextAlignment.
namespace RT_PCB
{
    public enum TTextAlignment
    {
        Center,
        Left,
        Right,
        TTextAlignment_Center,
        TTextAlignment_Left,
        TTextAlignment_Right,
        eCenterAlign,
        eLeftAlign,
        eRightAlign,
        eTextAligmentCenter,
        eTextAligmentCustom,
        eTextAligmentLeft,
        eTextAligmentRight
    }
}
