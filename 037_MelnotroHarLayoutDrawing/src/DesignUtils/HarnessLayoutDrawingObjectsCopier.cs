/*
 * Visitor that holds its result in ObjectCopy; HarnessLayoutDrawing.CreateObjectCopy reads that
 * property after Accept.
 */
using Melnotro.Sch.Layer2Base.Design;

using Melnotro.Har.LayoutDrawing.Design;
using Melnotro.Har.LayoutDrawing.DesignUtils.Interfaces;

namespace Melnotro.Har.LayoutDrawing.DesignUtils
{
    public class HarnessLayoutDrawingObjectsCopier : IHarnessLayoutDrawingObjectsVisitor
    {
        #region Properties
        
        public Base.Design.PlaceableObject ObjectCopy { get; private set; } = null;
        
        #endregion
    }
}
