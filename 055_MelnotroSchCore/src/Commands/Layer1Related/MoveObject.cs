/*
 * Moves a canvas object, either found directly or as a field object of its owner, by the offsets
 * dx and dy.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Layer1Related;

public class MoveObject : CanvasObjectCommand
{
	private readonly int dx;
	private readonly int dy;

	public MoveObject(
		Layer2Id objectId,
		Layer2Id ownerId,
		int dx,
		int dy)
		: base(objectId, ownerId)
	{
		this.dx = dx;
		this.dy = dy;
	}

	protected override void Execute(ICanvasObject canvasObject)
	{
		canvasObject.MoveBy(dx, dy);
	}
}
