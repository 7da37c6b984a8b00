/*
 * Contract for an enumerable set of view-model properties addressed by name, with single and bulk
 * add, a try-get lookup, an indexer and a count.
 */
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public interface IViewModelPropertyCollection : IEnumerable<IViewModelProperty>
	{
		bool TryGetViewModelProperty(string name, out IViewModelProperty viewModelProperty);

		void Add(IViewModelProperty viewModelProperty);

		void AddRange(IEnumerable<IViewModelProperty> props);

		IViewModelProperty this[string name] { get; }

		int Count { get; }
	}
}
