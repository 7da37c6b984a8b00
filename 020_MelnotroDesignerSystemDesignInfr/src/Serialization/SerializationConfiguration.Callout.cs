/*
 * Registers two-way AutoMapper maps between callout model objects (sources, anchors and the
 * callout item) and their data forms. Going to data, each style object becomes an id through
 * MappingHelper and the resolution context. Coming back, each id is turned into a style object
 * through the same context. IncludeBase pulls in the drawing item member rules, so only
 * callout-specific members are set here.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Callout;
using Melnotro.Designer.SystemDesign.UI.Graphics.Font;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization
{
    public partial class SerializationConfiguration : MapperConfiguration
    {
        private static void RegisterCallout(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<CalloutSource, CalloutSourceData>();

            cfg.CreateMap<CalloutAnchor, CalloutAnchorData>();

            // res is the callout being saved; the null-conditional hands null on to GetStyleId
            // instead of throwing when the item itself is absent.
            cfg.CreateMap<CalloutDocumentItem, CalloutDocumentItemData>()
                .IncludeBase<DrawingDocumentItem, DrawingDocumentItemData>()
                .ForMember(data => data.LineStyleId, opts => opts.MapFrom((res, dest, member, context) =>
                {
                    return MappingHelper.GetStyleId<LineStyle>(context, Services.Serialization.StyleType.LineStyle, res?.LineStyle);
                }))
                .ForMember(data => data.FontStyleId, opts => opts.MapFrom((res, dest, member, context) =>
                {
                    return MappingHelper.GetStyleId<FontStyle>(context, Services.Serialization.StyleType.FontStyle, res?.FontStyle);
                }))
                .ForMember(data => data.ArrowStyleId, opts => opts.MapFrom((res, dest, member, context) =>
                {
                    return MappingHelper.GetStyleId<ArrowStyle>(context, Services.Serialization.StyleType.ArrowStyle, res?.ArrowStyle);
                }))
                .ForMember(data => data.Sources, opts => opts.Condition(i => i.Sources != null));

            cfg.CreateMap<CalloutSourceData, CalloutSource>()
                .IgnoreAllNullStructure();

            cfg.CreateMap<CalloutAnchorData, CalloutAnchor>()
                .IgnoreAllNullStructure();

            // Reverse of the save map: the three style ids are turned back into style objects by
            // lookups that read the resolution context.
            cfg.CreateMap<CalloutDocumentItemData, CalloutDocumentItem>()
                .IncludeBase<DrawingDocumentItemData, DrawingDocumentItem>()
                .IgnoreAllNullStructure()
                .ForMember(data => data.LineStyle, opts => opts.MapFrom((res, dest, member, context) =>
                {
                    // A missing data object gives a null id, which is passed to the lookup
                    // unchanged.
                    return MappingHelper.GetLineStyleById(context, res?.LineStyleId);
                }))
                .ForMember(data => data.FontStyle, opts => opts.MapFrom((res, dest, member, context) =>
                {
                    return MappingHelper.GetFontStyleById(context, res?.FontStyleId);
                }))
                .ForMember(data => data.ArrowStyle, opts => opts.MapFrom((res, dest, member, context) =>
                {
                    return MappingHelper.GeArrowStyleById(context, res?.ArrowStyleId);
                }))
                .ForMember(data => data.Sources, opts => opts.Condition(i => i.Sources != null));
        }
    }
}
