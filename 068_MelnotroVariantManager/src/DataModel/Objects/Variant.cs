/*
 * Represents one named variant with flags for fabrication outputs, paste mask and ignorability.
 * Its parameter set works like Component's: an ordered list plus a case-insensitive name index,
 * updated together and unique by name. A shared Origin instance carries a name taken from
 * resources.
 */
using System;
using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.UI.Properties;

namespace Melnotro.VariantManager.DataModel.Objects
{
	internal class Variant : IVariant
	{
		private readonly Dictionary<string, IParameter> parametersMap = new Dictionary<string, IParameter>(StringComparer.OrdinalIgnoreCase);
		private readonly List<IParameter> parameters = new List<IParameter>();

		public Variant(string name)
		{
			Name = name;
		}

		public string Name { get; internal set; }

		public bool IsIgnorable { get; internal set; }

		public bool AllowForFabricationOutputs { get; internal set; }

		public bool AllowForPasteMask { get; internal set; }

		/// <summary>
		/// Both this property and the explicit interface member return the same list.
		/// </summary>
		public IReadOnlyCollection<IParameter> Parameters => parameters;
		IReadOnlyCollection<IParameter> IVariant.Parameters => parameters;

		internal void AddParameter(IParameter parameter)
		{
			// A parameter whose name matches an existing one, ignoring case, is dropped, so the
			// first one added stays.
			if (!parametersMap.ContainsKey(parameter.Name))
			{
				parameters.Add(parameter);
				parametersMap.Add(parameter.Name, parameter);
			}
		}

		internal void RemoveParameter(IParameter parameter)
		{
			if (parametersMap.ContainsKey(parameter.Name))
			{
				parameters.Remove(parameter);
				parametersMap.Remove(parameter.Name);
			}
		}

		internal void ClearParameters()
		{
			parameters.Clear();
			parametersMap.Clear();
		}

		internal IParameter GetParameterByName(string parameterName)
		{
			// Returns null when no parameter of that name exists in any letter case.
			if (parametersMap.ContainsKey(parameterName))
			{
				return parametersMap[parameterName];
			}

			return null;
		}

		/// <summary>
		/// Created once and shared by every caller, so parameters added to it are visible
		/// everywhere it is used.
		/// </summary>
		public static Variant Origin { get; } = new Variant(Resources.Variant_OriginVariantName);
	}
}
