/*
 * Exposes a canvas object's sub-objects, singly by id or all at once; the type parameter is
 * covariant.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.Design.Interfaces
{
	public interface IComplexObject<out T> where T : CoreCanvasObject
	{
		T GetSubObject(Layer2Id subObjectId);
		IEnumerable<T> GetSubObjects();
	}
}
