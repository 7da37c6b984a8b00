namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
    using System;

    using RT_PCB;

    /// <summary>
    /// The other half of the shape service: a shape id back to the stack shape and sub-kind that
    /// <see cref="GetCopperShapeId"/> reads them from.
    /// </summary>
    internal partial class ShapeService
    {
        /// <summary>
        /// A stack shape has no sub-kind; a sub-kind is a custom shape; an expansion mode is a round
        /// shape. A hole type is no pad shape.
        /// </summary>
        public void GetRegularShapeParametersByShapeId(ShapeId shapeId, out TShape shape, out TShapeSubKind subkind)
        {
            if (shapeId.IdType == typeof(TShape))
            {
                shape = (TShape)shapeId.Id;
                subkind = TShapeSubKind.eNone;
            }
            else if (shapeId.IdType == typeof(TShapeSubKind))
            {
                shape = TShape.eCustom;
                subkind = (TShapeSubKind)shapeId.Id;
            }
            else if (shapeId.IdType == typeof(TMaskExpansionMode))
            {
                shape = TShape.eRound;
                subkind = TShapeSubKind.eNone;
            }
            else
            {
                throw new ArgumentException(@"Unsupported shape");
            }
        }
    }
}
