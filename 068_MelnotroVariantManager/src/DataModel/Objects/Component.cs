/*
 * Represents one design component with its identity, naming, library, vault and footprint
 * attributes, plus a set of parameters that are unique by name. The parameters live in two
 * collections. The list keeps insertion order for enumeration, and the case-insensitive dictionary
 * serves lookups by name. AddParameter, RemoveParameter and ClearParameters update both
 * collections together so they stay in step. Equality and hashing depend only on Identity and the
 * runtime type.
 */
using System;
using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.DataModel.Objects
{
	internal class Component : IComponent
	{
		/// <summary>
		/// Keyed case-insensitively, so "Value" and "VALUE" count as the same parameter name.
		/// </summary>
		private readonly Dictionary<string, IParameter> parametersMap = new Dictionary<string, IParameter>(StringComparer.OrdinalIgnoreCase);
		private readonly List<IParameter> parameters = new List<IParameter>();

		protected Component(string identity)
		{

		}

		public Component(string identity, string name, string designator)
		{
			Identity = identity;
			Name = name;
			Designator = designator;
		}

		public string Identity { get; }

		public string UniqueIdPath { get; internal set; }

		public string PhysicalPath { get; internal set; }

		public string Name { get; internal set; }

		public string Designator { get; internal set; }

		public string LogicalDesignator { get; internal set; }

		public string Description { get; internal set; }

		public string DesignItemId { get; internal set; }

		public string VaultGuid { get; internal set; }

		public string ItemGuid { get; internal set; }

		public string RevisionGuid { get; internal set; }

		public string SymbolReference { get; internal set; }

		public string SourceLibraryName { get; internal set; }

		public bool UseLibraryName { get; internal set; }

		public string DatabaseTableName { get; internal set; }

		public bool UseDBTableName { get; internal set; }

		public string FootprintName { get; internal set; }

		public string LibraryIdentifier { get; internal set; }

		public bool IsManaged { get; internal set; }

		IReadOnlyCollection<IParameter> IComponent.Parameters => parameters;

		internal IReadOnlyCollection<IParameter> Parameters => parameters;

		internal void AddParameter(IParameter parameter)
		{
			// A later parameter whose name matches an existing one, ignoring case, is dropped, so
			// the first one added wins.
			if (!parametersMap.ContainsKey(parameter.Name))
			{
				parameters.Add(parameter);
				parametersMap.Add(parameter.Name, parameter);
			}
		}

		internal void RemoveParameter(IParameter parameter)
		{
			// Does nothing when no parameter with that name, in any letter case, is present.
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

		public IParameter GetParameterByName(string parameterName)
		{
			// Returns null when no parameter of that name exists; for example, "TOLERANCE" finds a
			// parameter added as "Tolerance".
			if (parametersMap.ContainsKey(parameterName))
			{
				return parametersMap[parameterName];
			}

			return null;
		}

		public string SourceDocumentName { get; internal set; }

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			// Instances of different runtime types, such as a subclass and its base, are never
			// equal even with the same Identity.
			if (obj.GetType() != GetType())
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			return Equals((Component)obj);
		}

		public override int GetHashCode()
		{
			// A null Identity hashes to 0.
			return Identity?.GetHashCode() ?? 0;
		}

		protected bool Equals(Component other)
		{
			// Compares Identity ordinally and case-sensitively, unlike parameter names; a null
			// Identity on either side gives false.
			return other.Identity != null && Identity != null && Identity.Equals(other.Identity);
		}

	}
}
