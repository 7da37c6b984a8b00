using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	/// <summary>
	/// The engine object of a blanket. It keeps the count of its data object's vertices, and is
	/// told when the migration adds vertices to the data object.
	/// </summary>
	public class SchBlanket
	{
		private readonly SchDataBlanket dataObject;

		private int locationCount;

		public SchBlanket(SchDataBlanket dataObject)
		{
			this.dataObject = dataObject;
			SynchronizeLocationCountFromInner();
		}

		public void SynchronizeLocationCountFromInner()
		{
			locationCount = dataObject.GetVertices().Count();
		}
	}
}
