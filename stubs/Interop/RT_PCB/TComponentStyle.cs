// Stand-in for the host's interop enum RT_PCB.TComponentStyle.
namespace RT_PCB
{
    public enum TComponentStyle
    {
        eComponentStyleUnknown,
        eComponentStyleSmall,
        eComponentStyleSmallSMD,
        eComponentStyleEdge,
        eComponentStyleDIP,
        eComponentStyleSIP,
        eComponentStyleSMT_SIP,
        eComponentStyleSOIC,
        eComponentStyleLCC,
        eComponentStyleBGA,
        eComponentStylePGA
    }
}
