// Stand-in for the host's interop enum Rt_Util.TBusKind.
namespace Rt_Util
{
    // The kind of a bus range: names the tree's callers use for one kind share one value.
    public enum TBusKind
    {
        Undefined,
        eBus_Unknown = Undefined,
        eBK_Default = Undefined,
        Generic,
        btGeneric = Generic,
        Forward,
        eBusKindLowValueFirst = Forward,
        eBK_Normal = Forward,
        btLow = Forward,
        Reverse,
        eBK_WrongOrder = Reverse,
        btHigh = Reverse,
        eBusKind_NLBit,
        eBusKind_SimpleBit,
        eBusKind_SimpleRange
    }
}
