/*
 * Mirrors one canvas object, or a field object reached through its owner, about the given axis
 * point.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Commands.Layer1Related;

public class MirrorObject : CanvasObjectCommand
{
	private readonly Point axis;

	public MirrorObject(
		Layer2Id objectId,
		Layer2Id ownerId,
		Point axis)
		: base(objectId, ownerId)
	{
		this.axis = axis;
	}

	protected override void Execute(ICanvasObject canvasObject)
	{
		canvasObject.Mirror(axis);
	}
}
