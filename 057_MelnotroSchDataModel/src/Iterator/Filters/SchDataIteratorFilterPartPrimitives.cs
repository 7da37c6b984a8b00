/*
 * Keeps graphical objects of one fixed part and display mode, with hidden pins and hidden fields
 * always included.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class SchDataIteratorFilterPartPrimitives : SchDataIteratorFilterPartPrimitivesBase
	{
		/// <summary>
		/// A partId of -1 ignores the part, so every object in the display mode passes;
		/// SchDataIteratorFilterList skips such filters when asked for a part id.
		/// </summary>
		public SchDataIteratorFilterPartPrimitives(int partId, byte displayMode)
		{
			this.partId = partId;
			this.displayMode = displayMode;
		}

		public int GetPartId()
		{
			return partId;
		}

		public override bool ObjectPassFilter(ISchDataObject argObj)
		{
			if (argObj is not ISchDataGraphicalObject graphicalObject)
			{
				return false;
			}

			return IsObjectCurrentPartPrimitive(graphicalObject, partId, displayMode, showHiddenPins: true, showHiddenFields: true);
		}

		private readonly byte displayMode;
		private readonly int partId;
	}
}
