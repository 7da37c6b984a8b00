/*
 * Registers the two AutoMapper maps that save a module entry drawing item as serialized data and
 * load it back. Saving turns the line and fill styles into ids with MappingHelper. It copies the
 * logical object and parent ids only when those references are set. Loading resolves the stored
 * ids back to objects through the same mapping context. Both maps reuse the base drawing item
 * mappings through IncludeBase.
 */
using System.Linq.Expressions;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;
using Melnotro.Designer.SystemDesign.Services.Serialization;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization
{
	public partial class SerializationConfiguration : MapperConfiguration
	{
		private static void RegisterModuleEntry(IMapperConfigurationExpression cfg)
		{
			cfg.CreateMap<ModuleEntryDocumentItem, ModuleEntryData>()
				.IncludeBase<DrawingDocumentItem, DrawingDocumentItemData>()
				.ForMember(data => data.LineStyleId, opts =>
				{
					// The null-conditional hands a null style to GetStyleId instead of throwing
					// when the source item is null.
					opts.MapFrom((res, dest, member, context) => MappingHelper.GetStyleId<LineStyle>(context, StyleType.LineStyle, res?.LineStyle));
				})
				.ForMember(data => data.FillStyleId, opts =>
				{
					opts.MapFrom((res, dest, member, context) => MappingHelper.GetStyleId<FillStyle>(context, StyleType.FillStyle, res?.FillStyle));
				})
				.ForMember(data => data.LogicalObjectId, opts =>
				{
					// The Condition skips this member when no logical object is attached, so
					// LogicalObjectId keeps its default value.
					opts.Condition(i => i.LogicalObject != null);
				})
				.ForMember(data => data.ParentId, opts =>
				{
					// Root items without a parent are skipped in the same way.
					opts.Condition(item => item.Parent != null);
				})
				.ForMember(data => data.DockType, opts =>
				{
					opts.MapFrom(i => i.DockedToModuleSide);
				});


			cfg.CreateMap<ModuleEntryData, ModuleEntryDocumentItem>()
				.IncludeBase<DrawingDocumentItemData, DrawingDocumentItem>()
				.IgnoreAllNullStructure()
				.ForMember(item => item.LineStyle, opts =>
				{
					// The stored id is looked up through the mapping context, the counterpart of
					// GetStyleId on save.
					opts.MapFrom((res, dest, member, context) => MappingHelper.GetLineStyleById(context, res?.LineStyleId));
				})
				.ForMember(item => item.FillStyle, opts =>
				{
					opts.MapFrom((res, dest, member, context) => MappingHelper.GetFillStyleById(context, res?.FillStyleId));
				})
				.ForMember(item => item.LogicalObject, opts =>
				{
					opts.MapFrom((res, dest, member, context) => MappingHelper.GetLogicalObject(context, res?.LogicalObjectId));
				})
				.ForMember(data => data.DockedToModuleSide, opts =>
				{
					// This is the reverse of the DockType mapping in the save direction, so a dock
					// side survives a round trip.
					opts.MapFrom(i => i.DockType);
				});
		}
	}
}
