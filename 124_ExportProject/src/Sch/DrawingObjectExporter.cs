using System;
using System.Collections.Generic;
using ExportProject.Sch.Dto;

namespace ExportProject.Sch;

/// <summary>
/// Exports the drawing of one sheet object: texts with their string and font, parameters only when
/// shown and chosen, other objects by kind and outline.
/// </summary>
public class DrawingObjectExporter
{
    private readonly DesignReviewFontManager fontManager;

    public DrawingObjectExporter(DesignReviewFontManager fontManager)
    {
        this.fontManager = fontManager;
    }

    public void Process(ISch_BasicContainer container, HashSet<string> parameterUniqueIds, Action<GraphicalObject> add)
    {
        if (container is ISch_Parameter parameter)
        {
            if (!parameter.GetState_IsHidden() && parameterUniqueIds.Contains(parameter.GetState_UniqueId()))
            {
                add(SchematicGraphicalObjectExporter.LabelGraphics(fontManager, parameter));
            }
        }
        else if (container is ISch_Label label)
        {
            add(SchematicGraphicalObjectExporter.LabelGraphics(fontManager, label));
        }
        else if (container is ISch_GraphicalObject graphic)
        {
            add(new GraphicalObject { Kind = container.GetState_ObjectId().ToString(), BoundingBox = SchematicGraphicalObjectExporter.BoundingBoxGraphic(graphic) });
        }
    }
}
