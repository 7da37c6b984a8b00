/*
 * Specializes SurfaceObjects for the harness wiring diagram, passing the document size straight to
 * the base and reporting that no section contains any point object.
 */
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.DesignUtils;

namespace Melnotro.Har.WiringDiagram.DesignUtils
{
	public class HarnessWiringDiagramSurfaceObjects : SurfaceObjects
	{
		public HarnessWiringDiagramSurfaceObjects(int documentSizeX, int documentSizeY) : base(documentSizeX, documentSizeY)
		{
		}

		protected override bool DoesSectionContainPointObject(ISection section, object pointObject, Layer2Id pointSubObjectId, ref Melnotro.Sch.Layer2Base.Design.Geometry.Point? pointObjectLocation)
		{
			// Every input gives false, and pointObjectLocation is never assigned, so the caller's
			// value stays unchanged.
			return false;
		}
	}
}
