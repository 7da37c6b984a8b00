/*
 * Registers AutoMapper maps in both directions between text, arc and region drawing items and
 * their data forms. Model-to-data maps turn style objects into style ids through MappingHelper,
 * and data-to-model maps turn those ids back into style objects; both pass the mapping context to
 * the helper. Each map includes the base drawing-item map, so shared members follow that
 * configuration.
 */
using AutoMapper;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1;
using Melnotro.Designer.SystemDesign.Services.Serialization;
using Melnotro.Designer.SystemDesign.UI.Graphics.Font;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization
{
    public partial class SerializationConfiguration : MapperConfiguration
    {
        private static void RegisterText(IMapperConfigurationExpression cfg)
        {
            // The font is stored as a FontStyle id; a null item or null font reaches the helper as
            // null through the null-conditional.
            cfg.CreateMap<TextDocumentItem, TextData>()
                .IncludeBase<DrawingDocumentItem, DrawingDocumentItemData>()
                .ForMember(data => data.FontStyleId, opts =>
                    opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetStyleId<FontStyle>(context, StyleType.FontStyle, res?.Font)));

            // The reverse map reads the font back from FontStyleId, so a saved id and this lookup
            // must use the same context.
            cfg.CreateMap<TextData, TextDocumentItem>()
                 .IgnoreAllNullStructure()
                 .IncludeBase<DrawingDocumentItemData, DrawingDocumentItem>()
                 .ForMember(item => item.Font, opts =>
                    opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetFontStyleById(context, res?.FontStyleId)));
        }

        private static void RegisterArc(IMapperConfigurationExpression cfg)
        {
            // IncludeBase placed after ForMember still applies the base map's members; the order
            // of these fluent calls does not matter here.
            cfg.CreateMap<ArcDocumentItem, ArcDocumentItemData>()
                 .ForMember(data => data.LineStyleId, opts =>
                     opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetStyleId<LineStyle>(context, StyleType.LineStyle, res?.LineStyle)))
                 .IncludeBase<DrawingDocumentItem, DrawingDocumentItemData>();

            // LineStyle is rebuilt from LineStyleId through the context rather than copied from
            // the data.
            cfg.CreateMap<ArcDocumentItemData, ArcDocumentItem>()
                 .IgnoreAllNullStructure()
                 .ForMember(data => data.LineStyle, opts =>
                     opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetLineStyleById(context, res?.LineStyleId)))
                 .IncludeBase<DrawingDocumentItemData, DrawingDocumentItem>();
        }

        private static void RegisterRegion(IMapperConfigurationExpression cfg)
        {
            // Regions carry two styles, each saved under its own StyleType: line and fill.
            cfg.CreateMap<RegionDocumentItem, RegionDocumentItemData>()
                 .ForMember(data => data.LineStyleId, opts =>
                     opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetStyleId<LineStyle>(context, StyleType.LineStyle, res?.LineStyle)))
                 .ForMember(data => data.FillStyleId, opts =>
                     opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetStyleId<FillStyle>(context, StyleType.FillStyle, res?.FillStyle)))
                 .IncludeBase<DrawingDocumentItem, DrawingDocumentItemData>();

            // AfterMap runs once all members, including both looked-up styles and the base
            // members, have been assigned, so NotifySegmentsChanged sees the finished item.
            cfg.CreateMap<RegionDocumentItemData, RegionDocumentItem>()
                 .IgnoreAllNullStructure()
                 .ForMember(data => data.LineStyle, opts =>
                     opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetLineStyleById(context, res?.LineStyleId)))
                 .ForMember(data => data.FillStyle, opts =>
                     opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetFillStyleById(context, res?.FillStyleId)))
                 .IncludeBase<DrawingDocumentItemData, DrawingDocumentItem>()
                 .AfterMap((data, item) => item.NotifySegmentsChanged());
        }
    }
}
