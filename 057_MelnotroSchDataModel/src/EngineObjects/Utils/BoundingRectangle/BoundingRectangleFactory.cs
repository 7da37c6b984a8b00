/*
 * Maps each TBoundingRectangleType value to the BoundingRectangle subclass that selects the
 * matching objects. Callers reach it through the single static Instance, because the constructor
 * is private. Only the two exclude-object-set kinds receive objectSet; every other kind ignores
 * it. Any value not listed in the switch throws.
 */
using System;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    public class BoundingRectangleFactory : SCHInterfaces.IBoundingRectangleFactory
    {
        private BoundingRectangleFactory()
        {
        }

        /// <summary>
        /// objectSet is declared ref but never assigned here, so the caller's variable is left as
        /// it was.
        /// </summary>
        public SCHInterfaces.IBoundingRectangle Create(SCHInterfaces.TBoundingRectangleType boundingRectangleTypeType,
            SCHInterfaces.IGraphicalObject grafObject, ref Rt_Schematic.TObjectSet objectSet)
        {
            switch (boundingRectangleTypeType)
            {
                case SCHInterfaces.TBoundingRectangleType.brAllEnabledChildren:
                    return new BrAllEnabledChildren(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brAllSelectedChildren:
                    return new BrAllSelectedChildren(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brAllSelectedObjectsAndTheirChildrenForPainting:
                    return new BrAllSelectedObjectsAndTheirChildrenForPainting(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brAllVisibleChildren:
                    return new BrAllVisibleChildren(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brExcludeObjectSet:
                    return new BrExcludeObjectSet(grafObject, objectSet);
                case SCHInterfaces.TBoundingRectangleType.brExcludeObjectSetAndHiddenObjects:
                    return new BrExcludeObjectSetAndHiddenObjects(grafObject, objectSet);
                case SCHInterfaces.TBoundingRectangleType.brNonAccessibleChildren:
                    return new BrNonAccessibleChildren(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brNoParameter:
                    return new BrNoParameter(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brNoParameterNoHiddenObject:
                    return new BrNoParameterNoHiddenObject(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brNoPinNoParameter:
                    return new BrNoPinNoParameter(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brNoTemplateNoHiddenParameter:
                    return new BrNoTemplateNoHiddenParameter(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brPainting:
                    return new BrPainting(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brVisibleChildrenNoParameter:
                    return new BrVisibleChildrenNoParameter(grafObject);
                case SCHInterfaces.TBoundingRectangleType.brVisibleChildrenNoPinNoParameter:
                    return new BrVisibleChildrenNoPinNoParameter(grafObject);
                default:
                    // Also reached by enum values that are added to the interface without a
                    // matching case here.
                    throw new ArgumentOutOfRangeException(nameof(boundingRectangleTypeType), boundingRectangleTypeType, null);
            }
        }

        /// <summary>
        /// Created once by the static initializer and shared by all callers.
        /// </summary>
        public static BoundingRectangleFactory Instance { get; } = new BoundingRectangleFactory();
    }
}
