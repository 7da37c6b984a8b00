/*
 * Provides shared helpers for class-adapter collectors: it turns a comma-separated class-name
 * string into a set of distinct, trimmed names, and sorts adapter lists by name with an
 * alphanumeric comparer.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
	public abstract class ObjectClassAdaptersCollector
	{
		protected IEnumerable<string> CreateClassNameList(string classNames)
		{
			if (classNames == null)
			{
				return new HashSet<string>();
			}

			var classNameList = new HashSet<string>();
			// For " A, ,B,A" the split gives four pieces; trimming empties the second one, which
			// is dropped, and the set drops the second A, leaving {A, B}.
			string[] splittedClassNames = classNames.Split(new[] { ',' });
			foreach (string className in splittedClassNames)
			{
				string strippedClassName = className.Trim();
				if (!string.IsNullOrEmpty(strippedClassName))
				{
					classNameList.Add(strippedClassName);
				}
			}

			return classNameList;
		}

		protected void SortObjectClassAdapters<T>(List<T> objectClassAdapters)
			where T : ObjectClassAdapter
		{
			objectClassAdapters.Sort((objClass1, objClass2) => AlphaNumericComparatorFast.Instance.Compare(objClass1.Name, objClass2.Name));
		}
	}
}
