// Stand-in for the host's interop interface SCHInterfaces.ISCHPainterFactory.
namespace SCHInterfaces
{
    public interface ISCHPainterFactory
    {
        ISCHPainter CreatePainter(IHotSpotArrayFactory hotSpotArrayFactory, Rt_Schematic.ISch_FontManager fontManager);
        ISCHPainter CreateMetafilePainter(IHotSpotArrayFactory hotSpotArrayFactory);
    }
}
