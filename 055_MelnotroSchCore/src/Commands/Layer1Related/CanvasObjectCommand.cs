/*
 * Base for commands that change the geometry of one canvas object. Execute resolves the object id
 * and hands the object to the subclass's protected Execute overload. If the id resolves to
 * nothing, it tries the owner id as a field objects container.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Commands.Layer1Related;

public abstract class CanvasObjectCommand : Command, ILayer1Command
{
	private readonly Layer2Id objectId;
	private readonly Layer2Id ownerId;

	protected CanvasObjectCommand(Layer2Id objectId, Layer2Id ownerId)
	{
		this.objectId = objectId;
		this.ownerId = ownerId;
	}

	public override void Execute(ModelEditHandler editHandler)
	{
		CoreObject? obj = editHandler.GetObject(objectId);
		if (obj is ICanvasObject canvasObject)
		{
			Execute(canvasObject);
			return;
		}

		// The owner is used only when the object id resolved to nothing. An object that exists but
		// is not an ICanvasObject is left unchanged, as is a field lookup that fails.
		if ((obj == null) &&
			(ownerId != Layer2Id.Empty))
		{
			// try case of part field
			if (editHandler.GetObject(ownerId) is IFieldObjectsContainer fieldObjectsContainer)
			{
				if (fieldObjectsContainer.GetFieldObject(objectId) is ICanvasObject fieldObject)
				{
					Execute(fieldObject);
				}
			}
		}
	}

	protected abstract void Execute(ICanvasObject canvasObject);
}
