// Stand-in for the host's interop enum Rt_SystemDesign.PinMappingType.
namespace Rt_SystemDesign
{
    public enum PinMappingType
    {
        PinOrder,
        OppositePinOrder,
        BrutForce,
        MapByPinOrder,
        MapByOppositePinOrders,
        MapByPairs
    }
}
