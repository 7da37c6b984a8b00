/*
 * Defines one shared set of TObjectId values in a HashSet, so each membership test is a hash
 * lookup.
 */
using System.Collections.Generic;

using Rt_Schematic;


using static Rt_Schematic.TObjectId;

namespace Melnotro.Sch.Base.Utils;

public static class ModelConsts
{
    /// <summary>
    /// Static, so every caller sees the same instance; the ids keep the enumeration's own spelling.
    /// </summary>
    public static readonly HashSet<TObjectId> IgnoredObjectsTypes = new HashSet<TObjectId>
    {
        eUnknown,
        eCircle,
        eLabel,
        eCompponent,
        eMechanicalRect,
        ePolygon,
        eRoundRect,
        eARC,
        eImage,
        eBezier,
        eLibraryTitle,
        eEllipticalArc,
        eTextRectStyle,
        eTextRect,
        eLine,
        ePie,
        eRectangle,
        eRoundedRectangle,
        eText,
        eDesignator,
        eNone,
        eRoot,
        eFloodFill,
        eEllipse,
        ePolyLine,
        eGraphicLayoutObject,
        eLayoutControlPoint,
        eLayoutDesigner,
        eLayoutGraph,
        eLayoutRectangle,
        eTextFrame,
        eDesignonlyImage,
        eValuesOVF
    };
}
