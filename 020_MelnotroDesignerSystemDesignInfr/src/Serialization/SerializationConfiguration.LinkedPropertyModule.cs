/*
 * Registers AutoMapper maps in both directions between linked-property and module drawing items
 * and their serialized data records. Each map pulls in the shared drawing-item mapping through
 * IncludeBase. Saving turns style and logical-object references into ids via MappingHelper and the
 * resolution context. Loading turns those ids back into objects the same way.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1;
using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization
{
    public partial class SerializationConfiguration : MapperConfiguration
    {
        /// <summary>
        /// Adds the save and load maps for linked-property items to the given configuration
        /// expression.
        /// </summary>
        private static void RegisterLinkedProperty(IMapperConfigurationExpression cfg)
        {
            // ParentId is written only when the item has a parent. A missing Source gives a null
            // LogicalObjectId rather than an exception. Name and Value are stored as DirectName
            // and DirectValue.
            cfg.CreateMap<GraphicalObjects.Implementation.LinkedPropertyDocumentItem, LinkedPropertyData>()
                .IncludeBase<GraphicalObjects.Implementation.DrawingDocumentItem, DrawingDocumentItemData>()
                .ForMember(data => data.ParentId, opts => opts.Condition(item => item.Parent != null))
                .ForMember(data => data.FontStyleId, opts => opts.MapFrom((res, dest, member, context) => MappingHelper.GetStyleId<UI.Graphics.Font.FontStyle>(context, Services.Serialization.StyleType.FontStyle, res?.Font)))
                .ForMember(data => data.LogicalObjectId, opts => opts.MapFrom(i => i == null || i.Source == null ? (int?)null : i.Source.Id))
                .ForMember(data => data.DirectName, opts => opts.MapFrom(i => i.Name))
                .ForMember(data => data.DirectValue, opts => opts.MapFrom(i => i.Value));


            // The item is built through its constructor from Id and the two path strings, with
            // null passed as the second argument. The two ForMember calls on Source combine, so
            // the logical object is looked up only when LogicalObjectId has a value. The font id
            // is resolved into PropertyFont.
            cfg.CreateMap<LinkedPropertyData, GraphicalObjects.Implementation.LinkedPropertyDocumentItem>()
                .IncludeBase<DrawingDocumentItemData, GraphicalObjects.Implementation.DrawingDocumentItem>()
                .IgnoreAllNullStructure()
                .ForMember(item => item.Source, opts => opts.Condition(i => i.LogicalObjectId != null))
                .ForMember(item => item.Source, opts => opts.MapFrom((res, dest, member, context) => MappingHelper.GetLogicalObject(context, res?.LogicalObjectId)))

                .ForMember(data => data.PropertyFont, opts => opts.MapFrom((res, dest, member, context) => MappingHelper.GetFontStyleById(context, res?.FontStyleId)))
                .ForMember(data => data.Name, opts => opts.MapFrom(i => i.DirectName))
                .ForMember(data => data.Value, opts => opts.MapFrom(i => i.DirectValue))
                .ConstructUsing(data => new GraphicalObjects.Implementation.LinkedPropertyDocumentItem(data.Id, null, data.PropertyNamePath, data.PropertyValuePath));


        }

        /// <summary>
        /// Adds the save and load maps for module items, following the same id-for-reference
        /// pattern as linked properties.
        /// </summary>
        private static void RegisterModule(IMapperConfigurationExpression cfg)
        {
            // Only the line and fill styles need custom handling here, and each is saved as a
            // style id. The other members come from the base map or from matching names.
            cfg.CreateMap<GraphicalObjects.Implementation.ModuleDocumentItem, ModuleData>()
                .IncludeBase<GraphicalObjects.Implementation.DrawingDocumentItem, DrawingDocumentItemData>()
                .ForMember(data => data.LineStyleId, opts => opts.MapFrom((res, dest, member, context) => MappingHelper.GetStyleId<UI.Graphics.LineStyles.LineStyle>(context, Services.Serialization.StyleType.LineStyle, res?.LineStyle)))
                .ForMember(data => data.FillStyleId, opts => opts.MapFrom((res, dest, member, context) => MappingHelper.GetStyleId<SdDrawing.Interfaces.Data.Document.Page.Items.FillStyle>(context, Services.Serialization.StyleType.FillStyle, res?.FillStyle)))
                ;

            // LineStyleId and FillStyleId are looked up as style objects. LogicalObject is set
            // only when LogicalObjectId is present, through the paired condition and resolver.
            cfg.CreateMap<ModuleData, GraphicalObjects.Implementation.ModuleDocumentItem>()
                .IncludeBase<DrawingDocumentItemData, GraphicalObjects.Implementation.DrawingDocumentItem>()
                .IgnoreAllNullStructure()
                .ForMember(item => item.LogicalObject, opts => opts.Condition(i => i.LogicalObjectId != null))
                .ForMember(item => item.LineStyle, opts => opts.MapFrom((res, dest, member, context) => MappingHelper.GetLineStyleById(context, res?.LineStyleId)))
                .ForMember(item => item.FillStyle, opts => opts.MapFrom((res, dest, member, context) => MappingHelper.GetFillStyleById(context, res?.FillStyleId)))
                .ForMember(item => item.LogicalObject, opts => opts.MapFrom((res, dest, member, context) => MappingHelper.GetLogicalObject(context, res?.LogicalObjectId)))
                ;
        }
    }
}
