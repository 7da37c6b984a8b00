using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Base.Utils;

public static class GraphicalObjectExtensions
{
    /// <summary>
    /// The schematic document that holds the object, through its owner link; null when it has none.
    /// </summary>
    public static ISchDocument GetOwnerDocumentExt(this IGraphicalObject graphicalObject)
    {
        return (graphicalObject as ISch_BasicContainer)?.GetState_OwnerSchDocument() as ISchDocument;
    }
}
