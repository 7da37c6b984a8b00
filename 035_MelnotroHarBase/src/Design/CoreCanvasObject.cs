/*
 * Base for objects drawn on the canvas. It keeps the backing data object and a location, both
 * fixed at construction, and the copy constructor shares both with the source.
 */
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;

namespace Melnotro.Har.Base.Design
{
	public abstract class CoreCanvasObject : CoreObject
	{
		public ISchDataGraphicalObject DataObject { get; }
		public Point Location { get; }

		protected CoreCanvasObject(Layer2Id id, ISchDataGraphicalObject dataObject) : base(id)
		{
			DataObject = dataObject;
			// This virtual call runs an override before the derived constructor body has run, so
			// an override may rely only on the passed data object.
			Location = GetLocationToUse(dataObject);
		}

		protected CoreCanvasObject(CoreCanvasObject coreCanvasObject) : base(coreCanvasObject)
		{
			DataObject = coreCanvasObject.DataObject;
			Location = coreCanvasObject.Location;
		}

		protected virtual Point GetLocationToUse(ISchDataGraphicalObject dataObject) =>
			dataObject.GetLocation().ToPoint();
	}
}
