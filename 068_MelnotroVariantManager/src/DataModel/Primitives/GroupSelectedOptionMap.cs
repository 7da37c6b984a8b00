/*
 * Records which option is selected for each pair of group and variant, so that later lookups can
 * return that option for the same pair.
 */
using System;
using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Loading;

namespace Melnotro.VariantManager.DataModel.Primitives
{
	internal class GroupSelectedOptionMap : IGroupSelectedOptionMap
	{
		/// <summary>
		/// Tuple keys match when both items are equal under their own Equals and GetHashCode.
		/// </summary>
		private readonly Dictionary<Tuple<IGroup, IVariant>, IOption> selectedOptionMap = new Dictionary<Tuple<IGroup, IVariant>, IOption>();

		internal void AddRecord(IGroup group, IVariant variant, IOption option)
		{
			var groupVariant = new Tuple<IGroup, IVariant>(group, variant);
			// A later record for the same pair replaces the earlier option instead of throwing.
			if (selectedOptionMap.ContainsKey(groupVariant))
			{
				selectedOptionMap[groupVariant] = option;
				return;
			}

			selectedOptionMap.Add(groupVariant, option);
		}

		public IOption GetOptionForGroupAndVariant(IGroup group, IVariant variant)
		{
			var groupVariant = new Tuple<IGroup, IVariant>(group, variant);
			// Returns null when no option was recorded for the pair.
			if (selectedOptionMap.ContainsKey(groupVariant))
			{
				return selectedOptionMap[groupVariant];
			}

			return null;
		}
	}
}
