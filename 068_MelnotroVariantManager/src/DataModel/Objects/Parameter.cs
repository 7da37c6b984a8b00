/*
 * Holds a named parameter value together with its variant parameter type and its system and
 * variability flags, and can copy itself through ICloneable.
 */
using System;
using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.DataModel.Objects
{
	internal class Parameter : IParameter, ICloneable
	{
		public Parameter(string name, string value, VariantParameterType type)
		{
			Name = name;
			Value = value;
			Type = type;
		}

		/// <summary>
		/// Type defaults to the plain parameter kind.
		/// </summary>
		public Parameter(string name, string value)
		{
			Name = name;
			Value = value;
			Type = VariantParameterType.Parameter;
		}

		public HashSet<string> AvailableEntityValues { get; internal set; }

		public string Name { get; internal set; }

		public string Value { get; internal set; }

		public bool IsSystemParameter { get; internal set; }

		public VariantParameterType Type { get; internal set; }

		public bool CanBeVaried { get; internal set; }

		/// <summary>
		/// Copies Name, Value, Type, CanBeVaried and IsSystemParameter. AvailableEntityValues is
		/// not carried over, so the clone starts with it null.
		/// </summary>
		public object Clone()
		{
			return new Parameter(Name, Value, Type)
			{
				CanBeVaried = CanBeVaried,
				IsSystemParameter = IsSystemParameter
			};
		}
	}
}
