/*
 * Builds an AutoMapper configuration in which each primitive-defaults model type, from the
 * document default through connections, shapes, text, notes and regions, is mapped onto its own
 * type, so a mapper created from it can produce copies of these defaults. The constructor hands
 * the static setup method to the MapperConfiguration base, which runs it once while the
 * configuration is built. Every map except the linked-property one lets AutoMapper create the
 * destination and copy members by convention. The linked-property map instead starts from
 * source.Clone(), and AutoMapper then maps the members onto that clone.
 */
using AutoMapper;
using AutoMapperPrimitiveDefaultLinkedProperty = Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults.PrimitiveDefaultLinkedProperty;
using AutoMapperPrimitiveDefaultModule = Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults.PrimitiveDefaultModule;
using AutoMapperPrimitiveDefaultModuleEntry = Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults.PrimitiveDefaultModuleEntry;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.PrimitiveDefaults
{
    /// <summary>
    /// Primitive defaults domain mapping configuration (AutoMapper).
    /// </summary>
    public class PrimitiveDefaultsConfiguration : MapperConfiguration
    {
        #region Constructors

        /// <summary>
        /// The base constructor calls the setup method with its configuration expression and then
        /// fixes the set of maps, so any further map for these types has to be added inside that
        /// method rather than after construction. Because each type is mapped to itself, a call
        /// such as mapper.Map&lt;PrimitiveDefaultLine&gt;(line) returns a new line object rather
        /// than the instance passed in. Mapping a pair of types that is not registered here fails
        /// when the mapping is attempted, not when this configuration is built.
        /// </summary>
        public PrimitiveDefaultsConfiguration()
            : base(ConfigurationPrimitiveDefaultsDrawingItem)
        { }

        #endregion

        #region Methods
        /// <summary>
        /// Configures the primitive defaults mapping for the specified <paramref name="cfg" />.
        /// </summary>
        /// <param name="cfg">The configuration.</param>
        private static void ConfigurationPrimitiveDefaultsDrawingItem(IMapperConfigurationExpression cfg)
        {
            // Mapping PrimitiveDefaults
            /* drawing document default mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.DocumentDefault, UI.Models.PrimitiveDefaults.DocumentDefault>();

            /* linked property mapping */
            cfg.CreateMap<AutoMapperPrimitiveDefaultLinkedProperty, AutoMapperPrimitiveDefaultLinkedProperty>()
                .ConstructUsing((AutoMapperPrimitiveDefaultLinkedProperty source) => source.Clone());

            /* module mapping */
            cfg.CreateMap<AutoMapperPrimitiveDefaultModule, AutoMapperPrimitiveDefaultModule>();

            /* module entry mapping */
            cfg.CreateMap<AutoMapperPrimitiveDefaultModuleEntry, AutoMapperPrimitiveDefaultModuleEntry>();

            /* direct connection mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultDirectConnection, UI.Models.PrimitiveDefaults.PrimitiveDefaultDirectConnection>();

            /* cable connection mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultCableConnection, UI.Models.PrimitiveDefaults.PrimitiveDefaultCableConnection>();

            /* wire connection mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultWireConnection, UI.Models.PrimitiveDefaults.PrimitiveDefaultWireConnection>();

            /* harness connection mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultHarnessConnection, UI.Models.PrimitiveDefaults.PrimitiveDefaultHarnessConnection>();

            /* line mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultLine, UI.Models.PrimitiveDefaults.PrimitiveDefaultLine>();

            /* circle mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultCircle, UI.Models.PrimitiveDefaults.PrimitiveDefaultCircle>();

            /* rectangle mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultRectangle, UI.Models.PrimitiveDefaults.PrimitiveDefaultRectangle>();

            /* picture mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultPicture, UI.Models.PrimitiveDefaults.PrimitiveDefaultPicture>();

            /* text mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultText, UI.Models.PrimitiveDefaults.PrimitiveDefaultText>();

            /* note mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultNote, UI.Models.PrimitiveDefaults.PrimitiveDefaultNote>();

            /* arc mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultArc, UI.Models.PrimitiveDefaults.PrimitiveDefaultArc>();

            /* region mapping */
            cfg.CreateMap<UI.Models.PrimitiveDefaults.PrimitiveDefaultRegion, UI.Models.PrimitiveDefaults.PrimitiveDefaultRegion>();
        }
        #endregion
    }
}
