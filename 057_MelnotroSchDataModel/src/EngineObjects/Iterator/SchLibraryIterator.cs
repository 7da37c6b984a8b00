using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Iterator
{
	/// <summary>
	/// Iterates the engine objects of a library: the library's own objects and every component in
	/// it, through the data-model library iterator.
	/// </summary>
	public class SchLibraryIterator : SchIterator
	{
		public SchLibraryIterator(ISchDataLibrary library)
			: base(new SchDataLibraryIterator(library), library)
		{
		}

		public SchLibraryIterator(ISchDataLibrary library, TLookupDepth depth, TObjectId objectId)
			: this(library)
		{
			Depth = depth;
			AddFilter_ObjectSet(new TObjectSet(objectId));
		}
	}
}
