/*
 * Passes objects whose owner has a string attribute equal to the expected value, ignoring case
 * with ordinal comparison.
 */
using System;
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using RT_SchDataModel;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Iterator.Filters
{
	public class SchDataIteratorFilterString : SchDataIteratorFilterAbstract
	{
		public SchDataIteratorFilterString(TObjectAttribute attribute, string value)
		{
			this.attribute = attribute;
			this.value = value;
		}

		public override bool ObjectPassFilter(ISchDataObject dataObject)
		{
			// A missing attribute or a non-IBasicContainer owner makes the filter fail. A null
			// expected value matches only a null attribute value.
			return ExploreObjects.GetStringAttribute(dataObject.GetOwner() as IBasicContainer,
				       attribute,
				       out string attributeValue) &&
			       string.Equals(attributeValue, value, StringComparison.OrdinalIgnoreCase);
		}

		private readonly TObjectAttribute attribute;
		private readonly string value;
	}
}
