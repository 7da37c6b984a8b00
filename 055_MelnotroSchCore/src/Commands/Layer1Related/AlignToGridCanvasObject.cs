/*
 * Snaps one canvas object, or a field object reached through its owner, to a grid of the given
 * size.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Layer1Related;

public class AlignToGridCanvasObject : CanvasObjectCommand
{
	private readonly int gridSize;

	public AlignToGridCanvasObject(
		Layer2Id objectId,
		Layer2Id ownerId,
		int gridSize)
		: base(objectId, ownerId)
	{
		this.gridSize = gridSize;
	}

	protected override void Execute(
		ICanvasObject canvasObject)
	{
		// gridSize is passed through unchanged; this command does not check its value.
		canvasObject.AlignToGrid(gridSize);
	}
}
