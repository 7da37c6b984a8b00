/*
 * Registers two-way AutoMapper maps between note and picture document items and their V1
 * serialization data types. Each map includes the base drawing-item map, so shared drawing
 * properties come from that map and only the type-specific members are configured here. Note fonts
 * are saved as style ids through MappingHelper and the resolution context, and on load they are
 * looked up from those ids. Picture bitmaps are converted to an array on save and rebuilt from the
 * array on load.
 */
using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization
{
    public partial class SerializationConfiguration : MapperConfiguration
    {
         /// <summary>
         /// Adds the note element and note document maps for both directions to the supplied
         /// configuration expression.
         /// </summary>
         private static void RegisterNote(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<Interfaces.Data.Document.Page.Items.Note.NoteElementItem,
                    GraphicalObjects.Serialization.V1.NoteElementItemData>();
            cfg.CreateMap<Interfaces.Data.Document.Page.Items.Note.NoteDocumentItem,
                    GraphicalObjects.Serialization.V1.NoteDocumentItemData>()
                .IncludeBase<GraphicalObjects.Implementation.DrawingDocumentItem,
                    GraphicalObjects.Serialization.V1.DrawingDocumentItemData>()
                .ForMember(data => data.TitleFontStyleId, opts =>
                {
                    // The title font is stored as a style id of type FontStyle taken from the
                    // context. A null source item passes a null font to the helper.
                    opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetStyleId<UI.Graphics.Font.FontStyle>(context,
                            Services.Serialization.StyleType.FontStyle, res?.TitleFont));
                })
                .ForMember(data => data.ElementFontStyleId, opts =>
                {
                    opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetStyleId<UI.Graphics.Font.FontStyle>(context,
                            Services.Serialization.StyleType.FontStyle, res?.ElementFont));
                });

            // Element items are mapped member by member with no custom members, and the document
            // map does not configure its elements.
            cfg.CreateMap<GraphicalObjects.Serialization.V1.NoteElementItemData,
                    Interfaces.Data.Document.Page.Items.Note.NoteElementItem>()
                .IgnoreAllNullStructure();
            cfg.CreateMap<GraphicalObjects.Serialization.V1.NoteDocumentItemData,
                    Interfaces.Data.Document.Page.Items.Note.NoteDocumentItem>()
                .IncludeBase<GraphicalObjects.Serialization.V1.DrawingDocumentItemData,
                    GraphicalObjects.Implementation.DrawingDocumentItem>()
                .IgnoreAllNullStructure()
                .ForMember(data => data.TitleFont, opts =>
                {
                    // Load resolves the font by the id written on save, so that id must be found
                    // in the same context's styles.
                    opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetFontStyleById(context, res?.TitleFontStyleId));
                })
                .ForMember(data => data.ElementFont, opts =>
                {
                    opts.MapFrom((res, dest, member, context) =>
                        MappingHelper.GetFontStyleById(context, res?.ElementFontStyleId));
                });
        }

        private static void RegisterPicture(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<GraphicalObjects.Implementation.Geometry.PictureDocumentItem,
                    GraphicalObjects.Serialization.V1.PictureDocumentItemData>()
                .IncludeBase<GraphicalObjects.Implementation.DrawingDocumentItem,
                    GraphicalObjects.Serialization.V1.DrawingDocumentItemData>()
                .ForMember(data => data.Bitmap, opts =>
                {
                    // When the picture has no bitmap, the Bitmap member of the data is not
                    // assigned.
                    opts.Condition(i => i.Bitmap != null);
                })
                .ForMember(data => data.Bitmap, opts =>
                {
                    opts.MapFrom(MappingHelper.GetArrayFromBitmap);
                });
            // The load direction turns the stored array back into a bitmap and declares no null
            // condition for it.
            cfg.CreateMap<GraphicalObjects.Serialization.V1.PictureDocumentItemData,
                    GraphicalObjects.Implementation.Geometry.PictureDocumentItem>()
                .IncludeBase<GraphicalObjects.Serialization.V1.DrawingDocumentItemData,
                    GraphicalObjects.Implementation.DrawingDocumentItem>()
                .IgnoreAllNullStructure()
                .ForMember(data => data.Bitmap, opts => { opts.MapFrom(MappingHelper.GetBitmapFromArray); });
        }

    }
}
