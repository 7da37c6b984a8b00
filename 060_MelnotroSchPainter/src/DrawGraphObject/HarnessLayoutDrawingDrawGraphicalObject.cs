/*
 * Harness layout drawings are painted exactly like documents, adding nothing.
 */
namespace Melnotro.Sch.Painter.DrawGraphObject
{
	public class HarnessLayoutDrawingDrawGraphicalObject : DocumentDrawGraphObject
	{
	}
}
