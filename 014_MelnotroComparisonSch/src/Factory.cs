/*
 * Builds the schematic comparer and the SVG change outputer, and passes each the environment and
 * comparison parameters it is given.
 */
using System;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;

namespace Melnotro.Comparison.Sch
{
	public static class Factory
	{
		public static IDocumentComparer CreateComparer(Contracts.Environment environment, IComparisonParameters parameters)
		{
			return new SchComparer(environment, parameters);
		}

		public static IDocumentChangesOutputer CreateSvgOutputer(Contracts.Environment environment, IComparisonParameters parameters)
		{
			return new SvgOutputer(environment, parameters);
		}
	}
}
