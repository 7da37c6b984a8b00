/*
 * Rotates a canvas object, either found directly or as a field object of its owner, about a center
 * point by the given TRotationBy90 value.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Commands.Layer1Related;

public class RotateObject : CanvasObjectCommand
{
	private readonly Point centerPoint;
	private readonly Rt_Schematic.TRotationBy90 rotation;

	public RotateObject(
		Layer2Id objectId,
		Layer2Id ownerId,
		Point centerPoint,
		Rt_Schematic.TRotationBy90 rotation)
		: base(objectId, ownerId)
	{
		this.centerPoint = centerPoint;
		this.rotation = rotation;
	}

	protected override void Execute(ICanvasObject canvasObject)
	{
		// BasicEntry objects are never rotated by this command; Execute returns without changing
		// them.
		if (canvasObject is BasicEntry)
		{
			return;
		}

		canvasObject.Rotate(centerPoint, rotation);
	}
}
