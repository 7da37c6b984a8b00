/*
 * Bundles the services and shared state a schematic painter draws with. The font manager,
 * preferences and wire manager are fetched from the schematic server module on first read and
 * cached, and their setters refuse null. Init has to run before drawing, since it creates the
 * settings, graphics, draw properties and project context. CloneWithNewGroup hands those same
 * objects to a second context that differs only in its draw group.
 */
using System;

using Melnotro.Dxp.Classes;
using Melnotro.Edp.Classes;

namespace Melnotro.Sch.Painter
{
    public class SchPainterContext : ISchPainterContext
    {
        private Rt_Schematic.ISch_FontManager fontManager;
        private SCHInterfaces.IPreferences preferences;
        private SCHInterfaces.IWirerManager wireManager;
        private RT_ProductFeatureInterfaces.ISchematicFeatures schematicFeatures;

        public SchPainterSettings Settings { get; set; }

        public Melnotro.GeometryMaker.I2DGeometryMaker Graphics { get; set; }

        public Rt_Schematic.ISch_FontManager FontManager
        {
            get => fontManager ?? 
                   (fontManager = (SCH.GlobalVars.GetSchServerModule() as Rt_Schematic.ISch_ServerInterface).GetState_FontManager());
            set => fontManager = value ?? throw new ArgumentNullException("FontManager must be assigned");
        }

        public SCHInterfaces.IPreferences Preferences
        {
            // A null result of the cast is not cached, so the lookup repeats on the next read.
            get => preferences ?? (preferences = SCH.GlobalVars.GetSchServerModule() as SCHInterfaces.IPreferences);
            set => preferences = value ?? throw new ArgumentNullException("Preferences must be assigned");
        }

        public SCHInterfaces.IWirerManager WireManager
        {
            get => wireManager ?? (wireManager = SCH.GlobalVars.GetSchServerModule() as SCHInterfaces.IWirerManager);
            set => wireManager = value ?? throw new ArgumentNullException("WireManager must be assigned");
        }

        /// <summary>
        /// There is no setter, and the product-features lookup is retried on each read for as long
        /// as it yields null.
        /// </summary>
        public RT_ProductFeatureInterfaces.ISchematicFeatures SchematicFeatures => 
            schematicFeatures ?? (schematicFeatures = EDP.GlobalVars.ProductFeatures?.GetSchematicFeatures());

        public SCHInterfaces.IHotSpotArrayFactory HotSpotArrayFactory { get; set; }

        public Melnotro.GeometryMaker.IGeometryGroupContext DrawGroup { get; set; }

        public Melnotro.GeometryMaker.IGeometryGroupContext TransparentBackGroup { get; set; }

        public SchDrawProperties DrawProperties { get; set; }

        public IProjectContext ProjectContext { get; set; }

        public void Init(SCHInterfaces.IHotSpotArrayFactory hotSpotArrayFactory, Rt_Schematic.ISch_FontManager fontManager = null)
        {
            Settings = new SchPainterSettings();

            // A null argument leaves the field empty, so the FontManager reads below fall back to
            // the server module's font manager.
            this.fontManager = fontManager;

            // The two fonts are requested with the same arguments except the second, 0 for the
            // horizontal id and 90 for the vertical one.
            Settings.HorizontalSysFontId = FontManager.GetFontID(10, 0, false, false, false, false, "Times New Roman");
            Settings.VerticalSysFontId = FontManager.GetFontID(10, 90, false, false, false, false, "Times New Roman");

            Graphics = new Melnotro.GeometryMaker.GeometryMaker();
            // Graphics starts with the fixed default transform, not Settings.DrawTransform, which
            // stays null until the zoom or the virtual rectangle is assigned.
            Graphics.WorldTransform = Settings.DefaultDrawTransform;

            HotSpotArrayFactory = hotSpotArrayFactory;

            DrawProperties = new SchDrawProperties();

            ProjectContext = new ProjectContext();
        }

        public ISchPainterContext CloneWithNewGroup(Melnotro.GeometryMaker.IGeometryGroupContext drawGroup)
        {
            // The clone shares Settings, Graphics, DrawProperties and ProjectContext by reference,
            // so changes made through it show here too. SchematicFeatures is not copied and is
            // looked up again. Reading FontManager, Preferences and WireManager here triggers
            // their lazy lookup, and a null result makes the clone's setter throw
            // ArgumentNullException.
            var context = new SchPainterContext()
            {
                FontManager = this.FontManager,
                Preferences = this.Preferences,
                WireManager = this.WireManager,
                Settings = this.Settings,        
                Graphics = this.Graphics,      
                HotSpotArrayFactory = this.HotSpotArrayFactory,
                DrawGroup = drawGroup,
                TransparentBackGroup = this.TransparentBackGroup,
                DrawProperties = this.DrawProperties,
                ProjectContext = this.ProjectContext,
            };

            return context;
        }

    }
}
