using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	/// <summary>
	/// Holds the objects copied to or pasted from the clipboard as its children, so that they are
	/// saved, loaded and edited as one group.
	/// </summary>
	public class SchClipBoardContainer : SchGraphicalObject, IClipBoardContainer
	{
		protected SchClipBoardContainer(SchDataClipBoardContainer dataObject) : base(dataObject)
		{
		}

		public static SchClipBoardContainer Create(SchDataClipBoardContainer dataObject)
		{
			SchClipBoardContainer schClipBoardContainer = new SchClipBoardContainer(dataObject);
			schClipBoardContainer.Init();
			return schClipBoardContainer;
		}

		protected override SchBasicContainer CreateInstance(object dataObject)
		{
			return Create(dataObject as SchDataClipBoardContainer);
		}

		public override TObjectId GetState_ObjectId()
		{
			return TObjectId.eClipBoardContainer;
		}

		/// <summary>
		/// The container has no extent of its own; its children give the bounds.
		/// </summary>
		public override bool HasOwnBoundingRectangle()
		{
			return false;
		}
	}
}
