using System;
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The alternate function names of a pin, numbered from 1 and kept in the order they were
	/// added; a name is held once, compared without regard to case.
	/// </summary>
	public class SchDataPinFunctions : ISchDataPinFunctions
	{
		private readonly List<string> functions = new List<string>();

		public int GetFunctionCount() => functions.Count;

		/// <summary>
		/// An index outside 1 to the count gives an empty string.
		/// </summary>
		public string GetFunction(int index) => index >= 1 && index <= functions.Count ? functions[index - 1] : string.Empty;

		public void AddFunction(string function)
		{
			if (function != null && !Contains(function))
			{
				functions.Add(function);
			}
		}

		public bool Contains(string function) => functions.Exists(f => string.Equals(f, function, StringComparison.OrdinalIgnoreCase));

		public void RemoveFunction(int index)
		{
			if (index >= 1 && index <= functions.Count)
			{
				functions.RemoveAt(index - 1);
			}
		}

		public void RemoveFunctionByName(string function) => functions.RemoveAll(f => string.Equals(f, function, StringComparison.OrdinalIgnoreCase));

		public void Clear() => functions.Clear();

		/// <summary>
		/// The names joined by ", ", e.g. "GPIO1, UART_TX".
		/// </summary>
		public string GetFunctionsAsString() => string.Join(", ", functions);

		public void CopyFrom(ISchDataPinFunctions source)
		{
			functions.Clear();
			for (int i = 1; i <= (source?.GetFunctionCount() ?? 0); i++)
			{
				AddFunction(source.GetFunction(i));
			}
		}
	}
}
