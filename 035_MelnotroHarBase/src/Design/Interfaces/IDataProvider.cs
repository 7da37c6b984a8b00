/*
 * Object-store contract that HarnessDocument implements: look up canvas and placeable objects by
 * id, add or remove placeable objects, and copy one.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.Design.Interfaces
{
	public interface IDataProvider
	{
		PlaceableObject CreateObjectCopy(PlaceableObject placeableObject);
		CoreCanvasObject GetCoreCanvasObject(Layer2Id coreCanvasObjectId);
		PlaceableObject GetPlaceableObject(Layer2Id placeableObjectId);
		void AddObject(PlaceableObject placeableObject);
		void RemoveObject(Layer2Id placeableObjectId);
	}
}
