/*
 * Holds a harness sheet's unit system, sheet size and load state, and indexes its objects by id in
 * two dictionaries. One holds placeable objects only; the other holds all canvas objects,
 * including the sub-objects of complex ones. AddObject and RemoveObject keep both dictionaries and
 * the owner link in step. The copy constructor rebuilds the indexes from subclass-made copies of
 * each placeable object. The Update...IfNeeded methods return whether anything changed, so callers
 * redo dependent work only then.
 */
using System.Collections.Generic;
using Melnotro.Har.Base.Design.Interfaces;
using Melnotro.Sch.DataModel.Objects.Extensions;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Rt_Schematic;

namespace Melnotro.Har.Base.Design
{
	public abstract class HarnessDocument : CoreObject, IDataProvider
	{
		public ISchDataHarnessDocument DataObject { get; }
		public string FilePath { get; }
		public TUnitSystem UnitSystem { get; private set; }
		public int SizeX { get; private set; }
		public int SizeY { get; private set; }
		public HarnessDocumentState State { get; set; }

		/// <summary>
		/// Holds every placeable object plus each sub-object of a complex placeable object, so a
		/// lookup here finds children that PlaceableObjects does not hold.
		/// </summary>
		private Dictionary<Layer2Id, CoreCanvasObject> CoreCanvasObjects { get; } =
			new Dictionary<Layer2Id, CoreCanvasObject>();

		private Dictionary<Layer2Id, PlaceableObject> PlaceableObjects { get; } =
			new Dictionary<Layer2Id, PlaceableObject>();

		protected HarnessDocument(Layer2Id id, ISchDataHarnessDocument dataObject, string filePath) : base(id)
		{
			DataObject = dataObject;
			FilePath = filePath;
			UnitSystem = dataObject.GetDisplayUnit().ToUnitSystem();
			var dataBoundaries = dataObject.GetBoundaries();
			// Sheet size is read from the boundaries' sheet width and height.
			SizeX = dataBoundaries.xSheet;
			SizeY = dataBoundaries.ySheet;
			// A freshly built document starts in Loading, while a copy starts in Loaded.
			State = HarnessDocumentState.Loading;
		}

		protected HarnessDocument(HarnessDocument harnessDocument) : base(harnessDocument)
		{
			DataObject = harnessDocument.DataObject;
			FilePath = harnessDocument.FilePath;
			UnitSystem = harnessDocument.UnitSystem;
			SizeX = harnessDocument.SizeX;
			SizeY = harnessDocument.SizeY;
			State = HarnessDocumentState.Loaded;
			foreach (var placeableObject in harnessDocument.PlaceableObjects.Values)
			{
				// CreateObjectCopy is abstract and is called from the base constructor, so the
				// subclass override runs before the subclass constructor body.
				AddObject(CreateObjectCopy(placeableObject));
			}
		}

		public bool UpdateUnitSystemIfNeeded(TUnitSystem unitSystem)
		{
			if (UnitSystem == unitSystem) return false;
			UnitSystem = unitSystem;
			return true;
		}

		/// <summary>
		/// The box runs from the origin to the current sheet size.
		/// </summary>
		public Box2 GetBoundingBox() => new Box2(0, 0, SizeX, SizeY);

		public bool UpdateSizesIfNeeded(int sizeX, int sizeY)
		{
			if (SizeX == sizeX && SizeY == sizeY) return false;
			SizeX = sizeX;
			SizeY = sizeY;
			return true;
		}

		public CoreCanvasObject GetCoreCanvasObject(Layer2Id coreCanvasObjectId)
		{
			// Returns null for an unknown id, because TryGetValue leaves the out value at its
			// default.
			CoreCanvasObjects.TryGetValue(coreCanvasObjectId, out var coreCanvasObject);
			return coreCanvasObject;
		}

		public Dictionary<Layer2Id, CoreCanvasObject>.ValueCollection GetCoreCanvasObjects()
		{
			return CoreCanvasObjects.Values;
		}

		public PlaceableObject GetPlaceableObject(Layer2Id placeableObjectId)
		{
			PlaceableObjects.TryGetValue(placeableObjectId, out var coreCanvasObject);
			return coreCanvasObject;
		}

		public Dictionary<Layer2Id, PlaceableObject>.ValueCollection GetPlaceableObjects()
		{
			return PlaceableObjects.Values;
		}

		public void AddObject(PlaceableObject placeableObject)
		{
			placeableObject.OwnerObject = this;
			var objectId = placeableObject.Id;
			// Dictionary.Add throws ArgumentException when the id, or a sub-object id below, is
			// already present in that index.
			CoreCanvasObjects.Add(objectId, placeableObject);
			PlaceableObjects.Add(objectId, placeableObject);
			if (placeableObject is IComplexObject<CoreCanvasObject> complexObject)
			{
				foreach (var childObject in complexObject.GetSubObjects())
				{
					CoreCanvasObjects.Add(childObject.Id, childObject);
				}
			}
		}

		public void RemoveObject(Layer2Id placeableObjectId)
		{
			// Unknown ids are ignored, and only placeable objects are removed this way; a
			// sub-object leaves only together with its parent.
			if (!PlaceableObjects.TryGetValue(placeableObjectId, out var placeableObject)) return;
			CoreCanvasObjects.Remove(placeableObjectId);
			PlaceableObjects.Remove(placeableObjectId);
			if (placeableObject is IComplexObject<CoreCanvasObject> complexObject)
			{
				// Sub-objects are read again at removal time, so they must be the same ones that
				// were indexed when the parent was added.
				foreach (var childObject in complexObject.GetSubObjects())
				{
					CoreCanvasObjects.Remove(childObject.Id);
				}
			}

			placeableObject.OwnerObject = null;
		}

		/// <summary>
		/// The copy constructor calls this for each placeable object and adds the result to the new
		/// document's indexes.
		/// </summary>
		public abstract PlaceableObject CreateObjectCopy(PlaceableObject placeableObject);
	}
}
