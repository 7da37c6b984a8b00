/*
 * Builds an AutoMapper configuration that turns sheet template primitives (lines, images,
 * rectangles, arcs and labels) into drawing document items, and template fonts into font styles.
 * Each item map includes the base sheet map, so every produced item is unselectable and flagged as
 * originating from a template. Item constructors take a fresh id from the DrawingDocument that the
 * caller must put in the mapping options' Items under the key "DrawingDocument". Geometry comes
 * from resolvers, and arcs and labels get extra adjustments in AfterMap once all members are set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items.Board;
using Melnotro.Designer.SystemDesign.GraphicalObjects;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.Arc.PointEditors;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Extensions;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Document;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Rendering;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Converters;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Resolvers;
using Melnotro.Designer.SystemDesign.UI.Graphics.Font;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.Templates;
using Melnotro.Designer.Templates.Primitives;
using AutoMapper;
using Color = System.Windows.Media.Color;
using FontStyle = Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontStyle;
using Point = System.Windows.Point;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates
{
	public class TemplateMappingConfiguration : MapperConfiguration
	{
		/// <summary>
		/// A full turn; an arc end angle equal to this is treated as 0 when placing the second
		/// extreme point.
		/// </summary>
		private const int CircleInDegrees = 360;
		/// <summary>
		/// Scales template font sizes into rendered sizes, for example a size of 12 maps to 9.96.
		/// </summary>
		private const double RenderCoefficient = 0.83;
		/// <summary>
		/// Static instances shared by every arc mapping; they reposition an arc's extreme points in
		/// AfterMap.
		/// </summary>
		private static readonly FirstExtremePointEditStrategy extremePoint1EditStrategy = new FirstExtremePointEditStrategy();
		private static readonly SecondExtremePointEditStrategy extremePoint2EditStrategy = new SecondExtremePointEditStrategy();

		/// <summary>
		/// Hands the Configuration method to the base class, which runs it to register all maps
		/// below.
		/// </summary>
		public TemplateMappingConfiguration()
			: base(Configuration)
		{}

		private static void Configuration(IMapperConfigurationExpression cfg)
		{
			// Base map pulled in by each item map through IncludeBase, so these two flags apply to
			// all template items.
			cfg.CreateMap<SheetTemplatePrimitive, DrawingDocumentItem>()
				.ForMember(item => item.Selectable, opts => opts.MapFrom(_ => false))
				.ForMember(item => item.OriginatedFromTemplate, opts => opts.MapFrom(_ => true));

			// The constructor lookup needs the "DrawingDocument" entry in the options' Items for
			// every Map call; dash pattern and thickness are derived from the primitive's Style
			// and Size through converters.
			cfg.CreateMap<LineTemplatePrimitive, LineDocumentItem>()
				.IncludeBase<SheetTemplatePrimitive, DrawingDocumentItem>()
				.ConstructUsing((src, context) => new LineDocumentItem(((DrawingDocument)((IDictionary<string, object>)context.Options.Items)["DrawingDocument"]).GenItemId()))
				.ForMember(item => item.StartPoint, opts => opts.MapFrom<PointResolverStart>())
				.ForMember(item => item.EndPoint, opts => opts.MapFrom<PointResolverEnd>())
				.ForMember(item => item.LineStyle, opts => opts.MapFrom(primitive => new LineStyle
				{
					Color = primitive.Color,
					DashPattern = LineStyleTemplateConverter.Convert(primitive.Style).DashPattern,
					Thickness = LineThicknessTemplateConverter.Convert(primitive.Size).Thickness
				}));

			// Both members come from resolvers given a member name string; the bitmap resolver
			// receives the current destination value as its result argument.
			cfg.CreateMap<ImageTemplatePrimitive, PictureDocumentItem>()
				.IncludeBase<SheetTemplatePrimitive, DrawingDocumentItem>()
				.ConstructUsing((src, context) => new PictureDocumentItem(((DrawingDocument)((IDictionary<string, object>)context.Options.Items)["DrawingDocument"]).GenItemId()))
				.ForMember(item => item.Rect, opts => opts.MapFrom((src, dest, result, context) => new RectangleResolver("Rect").Resolve(src, dest, new Rect(), context)))
				.ForMember(item => item.Bitmap, opts => opts.MapFrom((Func<ImageTemplatePrimitive, PictureDocumentItem, Bitmap, ResolutionContext, Bitmap>)
					((src, dst, result, context) => new BitmapResolver("ImagePath").Resolve(src, dst, result, context))));

			// The outline style sets no dash pattern. A transparent primitive keeps its fill RGB
			// but gets alpha 127 out of 255, so it is drawn at about half opacity.
			cfg.CreateMap<RectangleTemplatePrimitive, RectangleDocumentItem>()
				.IncludeBase<SheetTemplatePrimitive, DrawingDocumentItem>()
				.ConstructUsing((src, context) => new RectangleDocumentItem(((DrawingDocument)((IDictionary<string, object>)context.Options.Items)["DrawingDocument"]).GenItemId()))
				.ForMember(item => item.Rect, opts => opts.MapFrom((src, dest, result, context) => new RectangleResolver("Rect").Resolve(src, dest, new Rect(), context)))
				.ForMember(item => item.LineStyle, opts => opts.MapFrom(primitive => new LineStyle
				{
					Color = primitive.Color,
					Thickness = LineThicknessTemplateConverter.Convert(primitive.Size).Thickness
				}))
				.ForMember(item => item.FillStyle, opts => opts.MapFrom(primitive => new FillStyle
				{
					Color = primitive.IsTransparent ? Color.FromArgb(127, primitive.FillColor.R, primitive.FillColor.G, primitive.FillColor.B) : primitive.FillColor
				}));

			cfg.CreateMap<ArcTemplatePrimitive, ArcDocumentItem>()
				.IncludeBase<SheetTemplatePrimitive, DrawingDocumentItem>()
				.ConstructUsing((src, context) => new ArcDocumentItem(((DrawingDocument)((IDictionary<string, object>)context.Options.Items)["DrawingDocument"]).GenItemId()))
				.ForMember(item => item.CenterPoint, opts => opts.MapFrom((src, dest, result, context) =>
				{
					// The arc's bounding rectangle is resolved first, and its centre becomes the
					// arc centre.
					var rect = new RectangleResolver("Rect").Resolve(src, dest, new Rect(), context);
					// For example, Left 10, Top 20, Width 40, Height 30 gives a centre of (30,
					// 35).
					return new Point(rect.Left + rect.Width/2, rect.Top + rect.Height/2);
				}))
				.ForMember(item => item.StartAngle, opts => opts.MapFrom(i => i.StartAngle))
				.ForMember(item => item.EndAngle, opts => opts.MapFrom(i => i.EndAngle))
				.ForMember(item => item.Radius, opts => opts.MapFrom<RadiusResolver>())
				.ForMember(item => item.LineStyle, opts => opts.MapFrom(primitive => new LineStyle
				{
					Color = primitive.Color,
					Thickness = LineThicknessTemplateConverter.Convert(primitive.Size).Thickness
				}))
					.AfterMap((primitive, item) =>
					{
						// Runs after CenterPoint, Radius and both angles are mapped, which these
						// steps rely on; the middle point is set one radius along the y axis from
						// the centre before the extreme points are edited.
						item.MiddlePoint = item.CenterPoint + new Vector(0, item.Radius);
						extremePoint1EditStrategy.EditPoint(item, item.GetPointByAngle(item.StartAngle));
						// An end angle of exactly 360 is passed as 0; other angles go through
						// unchanged.
						extremePoint2EditStrategy.EditPoint(item, item.GetPointByAngle(item.EndAngle == CircleInDegrees ? 0 : item.EndAngle));
					});

			// Each true style flag adds its decoration, so Bold and Underline give Bold |
			// Underline, and none set gives None.
			cfg.CreateMap<TemplatePrimitiveFont, FontStyle>()
				.ForMember(item => item.Size, opts => opts.MapFrom(i => i.Size * RenderCoefficient))
				.ForMember(item => item.Color, opts => opts.MapFrom(primitive => primitive.Color))
				.ForMember(item => item.FamilyName, opts => opts.MapFrom(i => i.FontName))
				.ForMember(item => item.Decorations, opts => opts.MapFrom(primitive => FontDecorationFlags.None
					| (primitive.Bold ? FontDecorationFlags.Bold : FontDecorationFlags.None)
					| (primitive.Italic ? FontDecorationFlags.Italic : FontDecorationFlags.None)
					| (primitive.Underline ? FontDecorationFlags.Underline : FontDecorationFlags.None)
					| (primitive.StrikeOut ? FontDecorationFlags.StrikeOut : FontDecorationFlags.None)));

			// Text colour is taken from the template font, and Font is converted by the font map
			// above.
			cfg.CreateMap<LabelTemplatePrimitive, TextDocumentItem>()
				.ConstructUsing((src, context) => new TextDocumentItem(((DrawingDocument)((IDictionary<string, object>)context.Options.Items)["DrawingDocument"]).GenItemId()))
				.IncludeBase<SheetTemplatePrimitive, DrawingDocumentItem>()
				.ForMember(item => item.UseDocumentFont, opts => opts.MapFrom(_ => false))
				.ForMember(item => item.Text, opts => opts.MapFrom(i => i.Text))
				.ForMember(item => item.Color, opts => opts.MapFrom(i => i.Font.Color))
				.ForMember(item => item.Font, opts => opts.MapFrom(i => i.Font))
				.ForMember(item => item.Rect, opts => opts.MapFrom((src, dest, result, context) => new RectangleResolver("Rect").Resolve(src, dest, new Rect(), context)))
				.ForMember(item => item.Rotation, opts => opts.MapFrom(p => RotationTemplateConverter.Convert(p.Orientation)))
				.AfterMap((primitive, item) =>
				{
					// Rect is a value type, so this is a copy; the offsets below only take effect
					// when it is assigned back to item.Rect.
					var rect = item.Rect;

					switch (item.Rotation)
					{
						case OrthogonalRotation.Ccw90:
							// For width 100 and height 20 this moves the rectangle by (-40, 40 +
							// grid size).
							rect.Offset(item.Rect.Height / 2 - item.Rect.Width / 2, -item.Rect.Height / 2 + item.Rect.Width / 2 + RenderingDefaults.DefaultGridSize);
							break;
						case OrthogonalRotation.Ccw180:
							// Moves right by the height less two grid sizes, with no vertical
							// move.
							rect.Offset(item.Rect.Height - 2 * RenderingDefaults.DefaultGridSize, 0);
							break;
						case OrthogonalRotation.Ccw270:
							// Mirrors the Ccw90 shift without the grid term, so width 100 and
							// height 20 move by (40, -40); any other rotation leaves the rectangle
							// where it is.
							rect.Offset(-item.Rect.Height / 2 + item.Rect.Width / 2, item.Rect.Height / 2 - item.Rect.Width / 2);
							break;
					}
					item.Rect = rect;
				});
		}
	}
}
