/*
 * Model types provider whose Init does nothing and whose GetModelTypes yields an empty sequence.
 */
using Melnotro.Sch.Core.InterfaceProviders;
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.EmptyImplementations
{
	public class EmptyModelTypesProvider : IModelTypesProvider
	{
		public void Init()
		{

		}

		public IEnumerable<(string Name, string Description)> GetModelTypes()
		{
			yield break;
		}
	}
}
