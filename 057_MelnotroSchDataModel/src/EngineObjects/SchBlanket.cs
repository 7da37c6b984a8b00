using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
	/// <summary>
	/// The engine object of a blanket: a polygon that applies directives to the objects it covers.
	/// It keeps the count of its data object's vertices, and is told when the migration adds
	/// vertices to the data object.
	/// </summary>
	public class SchBlanket : SchPolygon, ISchBlanket
	{
		private int locationCount;

		protected SchBlanket(SchDataBlanket dataObject)
			: base(dataObject)
		{
			SynchronizeLocationCountFromInner();
		}

		public static SchBlanket Create(SchDataBlanket dataObject)
		{
			var schBlanket = new SchBlanket(dataObject);
			schBlanket.Init();
			return schBlanket;
		}

		protected override SchBasicContainer CreateInstance(object dataObject)
		{
			return Create(dataObject as SchDataBlanket);
		}

		public override TObjectId GetState_ObjectId()
		{
			return TObjectId.eBlanket;
		}

		public void SynchronizeLocationCountFromInner()
		{
			locationCount = GetState_VerticesCount();
		}
	}
}
