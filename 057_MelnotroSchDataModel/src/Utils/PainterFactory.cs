/*
 * A process-wide singleton that loads the painter assembly by reflection the first time it is
 * needed and hands out painters from the factory it creates. GetPainter and GetMetafilePainter
 * cache their painter, while CreateMetafilePainter makes a new one on each call.
 */
using System;
using System.IO;
using System.Reflection;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.DataModel.FontManager;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Utils
{
    public class PainterFactory
    {
        public static PainterFactory Instance { get; } = new PainterFactory();
        
        private ISCHPainterFactory painterFactory = null;
        private ISCHPainter painter;
        private ISCHPainter metafilePainter;


        public ISCHPainter GetPainter()
        {
            return painter ?? (painter =
                       GetOrCreatePainterFactory()?.CreatePainter(HotSpotArrayFactory.Instance,
                           SchDataFontManager.Instance));
        }

        public ISCHPainter GetMetafilePainter() {
            return metafilePainter ??
                   (metafilePainter =
                       GetOrCreatePainterFactory()?.CreateMetafilePainter(HotSpotArrayFactory.Instance));
        }

        public ISCHPainter CreateMetafilePainter()
        {
            return GetOrCreatePainterFactory()?.CreateMetafilePainter(HotSpotArrayFactory.Instance);
        }

        /// <summary>
        /// Loads Melnotro.Sch.Painter.dll from this assembly's folder and creates the type by name.
        /// If the type is absent or is not an ISCHPainterFactory, the field stays null, the getters
        /// return null, and the next call loads again. A load failure throws from
        /// Assembly.LoadFrom.
        /// </summary>
        private ISCHPainterFactory GetOrCreatePainterFactory()
        {
            if (painterFactory == null)
            {
                string schPainterLocation = Path.Combine(Path.GetDirectoryName(typeof(PainterFactory).Assembly.Location), "Melnotro.Sch.Painter.dll");
                Assembly painterAssembly = Assembly.LoadFrom(schPainterLocation);
                var type = painterAssembly.GetType("Melnotro.Sch.Painter.PainterFactory");
                if (type != null)
                {
                    painterFactory = (Activator.CreateInstance(type) as ISCHPainterFactory);
                }
            }

            return painterFactory;
        }
    }
}
