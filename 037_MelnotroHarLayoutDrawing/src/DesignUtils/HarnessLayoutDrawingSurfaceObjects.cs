using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.DesignUtils;

namespace Melnotro.Har.LayoutDrawing.DesignUtils
{
    public class HarnessLayoutDrawingSurfaceObjects : SurfaceObjects
    {
        /// <summary>
        /// Only passes the document size through to the base surface.
        /// </summary>
        public HarnessLayoutDrawingSurfaceObjects(int documentSizeX, int documentSizeY) :
            base(documentSizeX, documentSizeY)
        { }

        // To be honest, in case of the actual implementation (for Text of Harness Layout Drawing) this method will return false always.
        protected override bool DoesSectionContainPointObject(ISection section, object pointObject, Layer2Id pointSubObjectId, ref Point? pointObjectLocation) => false;
    }
}
