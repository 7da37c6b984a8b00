/*
 * Converts host schematic objects into export graphics. Bounding boxes come from an object's
 * rectangle, and text graphics come from labels, with the font resolved through the font manager.
 * Pin records carry a designator and an optional name, both placed at the pin's location.
 */
using ExportProject.Sch.Dto;
using ExportProject.Sch.Dto.DrawingObjects;
using ExportProject.Utils;

namespace ExportProject.Sch;

/// <summary>
/// Turns the texts, pins and outlines of sheet objects into their JSON form.
/// </summary>
public static class SchematicGraphicalObjectExporter
{
    public static BoundingBox BoundingBoxGraphic(ISch_GraphicalObject schObject)
    {
        Basic.TCoordRect rect = schObject.BoundingRectangle();
        // X1/Y1 come from the left and bottom edges, and X2/Y2 from the right and top edges.
        return new BoundingBox { X1 = rect.Left, Y1 = rect.Bottom, X2 = rect.Right, Y2 = rect.Top };
    }

    public static TextGraphic LabelGraphics(DesignReviewFontManager fontManager, ISch_Label label)
    {
        // A null label gives a null graphic, so callers can pass optional labels straight through.
        if (label == null) return null;
        rt_basic.TLocation location = label.GetState_Location();
        return new TextGraphic
        {
            Kind = label.GetState_ObjectId().ToString(),
            Text = label.GetState_Text(),
            X = location.X,
            Y = location.Y,
            Orientation = label.GetState_Orientation().ToString(),
            Font = fontManager.GetFont(label.GetState_FontId()),
            BoundingBox = BoundingBoxGraphic(label)
        };
    }

    public static TextGraphic DesignatorGraphics(DesignReviewFontManager fontManager, ISch_Designator designator)
    {
        return LabelGraphics(fontManager, designator);
    }

    /// <summary>
    /// A pin's designator and, when the pin has one, its name.
    /// </summary>
    public static Pin PinGraphics(DesignReviewFontManager fontManager, ISch_Pin pin)
    {
        rt_basic.TLocation location = pin.GetState_Location();
        string name = pin.GetState_Name();
        return new Pin
        {
            Id = IdUtils.GenerateId(),
            X = location.X,
            Y = location.Y,
            Electrical = pin.GetState_Electrical().ToString(),
            Designator = new TextGraphic { Kind = "PinDesignator", Text = pin.GetState_Designator(), X = location.X, Y = location.Y },
            Name = string.IsNullOrEmpty(name) ? null : new TextGraphic { Kind = "PinName", Text = name, X = location.X, Y = location.Y }
        };
    }
}
