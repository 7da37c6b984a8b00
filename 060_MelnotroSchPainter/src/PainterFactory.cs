using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// The painter plug-in's entry: the data model loads Melnotro.Sch.Painter.dll and creates this
    /// class by name.
    /// </summary>
    public class PainterFactory : ISCHPainterFactory
    {
        public ISCHPainter CreatePainter(IHotSpotArrayFactory hotSpotArrayFactory, ISch_FontManager fontManager)
        {
            return new SchPainter(hotSpotArrayFactory, fontManager, false);
        }

        /// <summary>
        /// The font manager is the schematic server's, fetched when first needed.
        /// </summary>
        public ISCHPainter CreateMetafilePainter(IHotSpotArrayFactory hotSpotArrayFactory)
        {
            return new SchPainter(hotSpotArrayFactory, null, true);
        }
    }
}
