/*
 * Serialization maps call these helpers from their member mappings. While saving, GetStyleId
 * collects each distinct style once into a per-kind table and returns its position as the id.
 * While loading, the GetXxxById helpers read back from the same table, and GetLogicalObject
 * resolves object ids. Both directions share their state only through context.Items, so the tables
 * must be placed there before mapping starts and live for the whole document. Bitmaps are turned
 * into PNG bytes on the way out and back into a Bitmap on the way in.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using AutoMapper;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.Services.Serialization;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using FontStyle = Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontStyle;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization
{
    /// <summary>
    /// Resolves the ids that saved items use for shared styles and logical objects. The caller
    /// puts the style table (styles by kind, the id being the index) under StylesKey and the
    /// logical objects by id under LogicalObjectsKey in the mapping options' items.
    /// </summary>
    public static class MappingHelper
    {
        /// <summary>
        /// These keys must match exactly the keys the caller uses in context.Items; a missing key
        /// fails at the first lookup.
        /// </summary>
        public const string StylesKey = "Styles";
        public const string LogicalObjectsKey = "LogicalObjects";

        /// <summary>
        /// The id of an equal style of the kind, adding the style to the table when it is new; null
        /// for no style.
        /// </summary>
        public static int? GetStyleId<T>(ResolutionContext context, StyleType styleType, T style) where T : class
        {
            // A null style is never put in the table, so null round-trips as a null id.
            if (style == null)
                return null;
            var styles = GetStyles(context, styleType);
            // IndexOf compares with Equals, so equal styles share one id. Saving line styles a, b,
            // a gives ids 0, 1, 0: the first a is added at 0, b at 1, and the second a is found at
            // 0.
            var id = styles.IndexOf(style);
            if (id < 0)
            {
                styles.Add(style);
                id = styles.Count - 1;
            }
            return id;
        }

        public static FontStyle GetFontStyleById(ResolutionContext context, int? id) => GetStyleById<FontStyle>(context, StyleType.FontStyle, id);

        public static LineStyle GetLineStyleById(ResolutionContext context, int? id) => GetStyleById<LineStyle>(context, StyleType.LineStyle, id);

        public static FillStyle GetFillStyleById(ResolutionContext context, int? id) => GetStyleById<FillStyle>(context, StyleType.FillStyle, id);

        public static ArrowStyle GeArrowStyleById(ResolutionContext context, int? id) => GetStyleById<ArrowStyle>(context, StyleType.ArrowStyle, id);

        /// <summary>
        /// A null id, or an id absent from the dictionary, both give null, because TryGetValue
        /// leaves the default in that case.
        /// </summary>
        public static BaseLogicalObject GetLogicalObject(ResolutionContext context, int? id)
        {
            if (id == null)
                return null;
            ((IDictionary<int, BaseLogicalObject>)context.Items[LogicalObjectsKey]).TryGetValue(id.Value, out var logicalObject);
            return logicalObject;
        }

        /// <summary>
        /// The bitmap is always written as PNG, whatever format it was loaded from. The parameter
        /// list fits the member-resolver delegate used by the map.
        /// </summary>
        public static byte[] GetArrayFromBitmap(PictureDocumentItem item, PictureDocumentItemData data, byte[] member, ResolutionContext context)
        {
            if (item.Bitmap == null)
                return null;
            using (var stream = new MemoryStream())
            {
                item.Bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public static Bitmap GetBitmapFromArray(PictureDocumentItemData data, PictureDocumentItem item, Bitmap member, ResolutionContext context)
        {
            // The MemoryStream is left open on purpose, because a GDI+ Bitmap built from a stream
            // needs that stream for as long as the Bitmap lives.
            return data.Bitmap == null ? null : new Bitmap(new MemoryStream(data.Bitmap));
        }

        private static T GetStyleById<T>(ResolutionContext context, StyleType styleType, int? id) where T : class
        {
            // An id outside the table throws, and a stored style of another type fails the cast.
            // Ids are only valid against the table that was filled while saving.
            return id == null ? null : (T)GetStyles(context, styleType)[id.Value];
        }

        /// <summary>
        /// The list for a kind is created on demand, so both saving and loading can start from an
        /// empty outer table.
        /// </summary>
        private static IList<object> GetStyles(ResolutionContext context, StyleType styleType)
        {
            var table = (IDictionary<StyleType, IList<object>>)context.Items[StylesKey];
            if (!table.TryGetValue(styleType, out var styles))
                table[styleType] = styles = new List<object>();
            return styles;
        }
    }
}
