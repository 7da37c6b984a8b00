/*
 * Extends the data iterator so that a library also yields its components and their contents. The
 * container's own gathering runs before the components or, when gatherCurrentLast is set, after
 * them. Each component that passes the filter list is recorded itself and then has its children
 * gathered under AllChildren or RootAndAllPorts depth. A component that fails the filters still
 * has its children gathered under AllChildren, so its contents can pass on their own. The custom
 * filter is not applied to components here.
 */
#pragma warning disable 0108

using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Iterator
{
	public class SchDataLibraryIterator : SchDataIterator, ISchDataLibraryIterator
	{
		public SchDataLibraryIterator() { }

		public SchDataLibraryIterator(ISchLib library)
			: this((library as Melnotro.Sch.DataModel.EngineObjects.Interfaces.IDataObjectOwner)?.GetDataObject() as
				ISchDataLibrary) { }

		public SchDataLibraryIterator(ISchDataLibrary library)
			: base(library) { }

		public bool GetGatherCurrentLast()
		{
			return gatherCurrentLast;
		}

		public void SetGatherCurrentLast(bool argValue)
		{
			gatherCurrentLast = argValue;
		}

		protected override void GatherIteratedObjects()
		{
			if (!gatherCurrentLast)
			{
				base.GatherIteratedObjects();
			}

			if (Container is ISchDataLibrary library)
			{
				ISchDataObjectList components = library.GetComponentList();
				// The count is read once, before the loop, so the loop walks only the components
				// present at that point.
				int numberOfObjects = components.Count();
				for (int index = 0; index < numberOfObjects; ++index)
				{
					// List entries that are not SchDataComponent instances are skipped.
					if (components.Get(index) is DataModel.Objects.SchDataComponent component)
					{
						if (FilterList.ObjectPassFilters(component))
						{
							ProcessObject(component, null);

							if (Depth == TLookupDepth.TLookupDepth_AllChildren ||
							    Depth == TLookupDepth.TLookupDepth_RootAndAllPorts)
							{
								component.GetIteratedObjectList(this);
							}
						}
						else if (Depth == TLookupDepth.TLookupDepth_AllChildren)
						{
							component.GetIteratedObjectList(this);
						}
					}
				}
			}

			if (gatherCurrentLast)
			{
				base.GatherIteratedObjects();
			}
		}

		/// <summary>
		/// False by default, so the library's own gathering comes first.
		/// </summary>
		private bool gatherCurrentLast = false;
	}
}
