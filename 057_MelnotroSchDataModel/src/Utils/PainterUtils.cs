/*
 * Redraws a sheet on screen through a painter fetched from PainterFactory and kept in a static
 * field. While no painter is available the redraw does nothing, and the next call tries again.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Utils
{
    public static class PainterUtils
    {
        private static ISCHPainter painter;

        public static void RedrawSchematic(ISheet schematicSheet)
        {
            Painter()?.Export_ToScreen_Show(schematicSheet, TDrawQuality.eDefaultDraw, true, true, false);
        }

        private static ISCHPainter Painter()
        {
            return painter ?? (painter = PainterFactory.Instance.GetPainter());
        }
    }
}
