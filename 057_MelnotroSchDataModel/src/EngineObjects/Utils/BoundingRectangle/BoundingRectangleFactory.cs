using System;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    /// <summary>
    /// Singleton mapping each bounding-rectangle type to the class that decides which objects it
    /// measures.
    /// </summary>
    public class BoundingRectangleFactory : SCHInterfaces.IBoundingRectangleFactory
    {
        private BoundingRectangleFactory()
        {
        }

        /// <summary>
        /// The object set is used only by the two exclude variants; other types ignore it.
        /// </summary>
        public SCHInterfaces.IBoundingRectangle Create(SCHInterfaces.TBoundingRectangleType boundingRectangleTypeType,
            SCHInterfaces.IGraphicalObject grafObject, ref Rt_Schematic.TObjectSet objectSet)
        {
            switch (boundingRectangleTypeType)
            {
                case SCHInterfaces.TBoundingRectangleType.BrAllEnabledChildren:
                    return new BrAllEnabledChildren(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrAllSelectedChildren:
                    return new BrAllSelectedChildren(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrAllSelectedObjectsAndTheirChildrenForPainting:
                    return new BrAllSelectedObjectsAndTheirChildrenForPainting(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrAllVisibleChildren:
                    return new BrAllVisibleChildren(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrExcludeObjectSet:
                    return new BrExcludeObjectSet(grafObject, objectSet);
                case SCHInterfaces.TBoundingRectangleType.BrExcludeObjectSetAndHiddenObjects:
                    return new BrExcludeObjectSetAndHiddenObjects(grafObject, objectSet);
                case SCHInterfaces.TBoundingRectangleType.BrNonAccessibleChildren:
                    return new BrNonAccessibleChildren(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrNoParameter:
                    return new BrNoParameter(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrNoParameterNoHiddenObject:
                    return new BrNoParameterNoHiddenObject(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrNoPinNoParameter:
                    return new BrNoPinNoParameter(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrNoTemplateNoHiddenParameter:
                    return new BrNoTemplateNoHiddenParameter(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrPainting:
                    return new BrPainting(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrVisibleChildrenNoParameter:
                    return new BrVisibleChildrenNoParameter(grafObject);
                case SCHInterfaces.TBoundingRectangleType.BrVisibleChildrenNoPinNoParameter:
                    return new BrVisibleChildrenNoPinNoParameter(grafObject);
                default:
                    // A type added to the enum without a case here fails at run time with this
                    // exception.
                    throw new ArgumentOutOfRangeException(nameof(boundingRectangleTypeType), boundingRectangleTypeType, null);
            }
        }

        public static BoundingRectangleFactory Instance { get; } = new BoundingRectangleFactory();
    }
}
