using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot
{
	/// <summary>
	/// Hands out empty hot-spot arrays to the painter, the editor and the sheet's open-end search.
	/// </summary>
	public class HotSpotArrayFactory : IHotSpotArrayFactory
	{
		public static HotSpotArrayFactory Instance { get; } = new HotSpotArrayFactory();

		private HotSpotArrayFactory()
		{
		}

		public IHotSpotArray CreateHotSpotArray()
		{
			return new HotSpotArray();
		}
	}
}
