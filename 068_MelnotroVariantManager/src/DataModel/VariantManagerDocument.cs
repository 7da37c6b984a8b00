/*
 * Holds the in-memory variant model for one project: group types, groups, variants, variant
 * components, a map of available components keyed by string pairs, and project parameters.
 * Initialize derives the document file name and display name from the project file name, and
 * SetDocumentFileName re-runs it only when the given name differs. Interface members expose
 * read-only views, while the internal properties hand out the same lists for other code to fill.
 * Project parameters follow the same unique-by-name, case-insensitive list-plus-index pattern as
 * Component and Variant.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.UI.Properties;

namespace Melnotro.VariantManager.DataModel
{
	internal class VariantManagerDocument : IVariantManagerDocument
	{
		private readonly Dictionary<string, IParameter> parametersMap = new Dictionary<string, IParameter>(StringComparer.OrdinalIgnoreCase);
		private readonly List<IGroup> groups = new List<IGroup>();
		private readonly List<IGroupType> availableGroupTypes = new List<IGroupType>();

		private readonly List<IVariant> variants = new List<IVariant>();
		
		/// <summary>
		/// Parameters read from the project
		/// </summary>
		private readonly List<IParameter> projectParameters = new List<IParameter>();

		private readonly List<IVariantComponent> components = new List<IVariantComponent>();

		private readonly Dictionary<Tuple<string, string>, IComponent> availableComponents = new Dictionary<Tuple<string, string>, IComponent>();

		public string DocumentName { get; private set; }

		public string DocumentFileName { get; private set; }

		public void Initialize(string projectFileName)
		{
			// A null or empty project file name gives an empty base name, so the file name becomes
			// just ".vm". The directory and extension are dropped, so "Main.prj" gives "Main.vm".
			var name = string.IsNullOrEmpty(projectFileName)?string.Empty:Path.GetFileNameWithoutExtension(projectFileName);
			
			DocumentFileName =  name + ".vm";
			// The display name comes from a resource format string with the base name as its
			// argument.
			DocumentName = string.Format(Resources.System_FromOtherSourceDoc, name);
		}

		public void SetDocumentFileName(string projectFileName)
		{
			// The comparison ignores case. A differing name is treated as a project file name and
			// its extension is replaced. For example, "Board.$$$" becomes "Board.vm", while
			// "BOARD.VM" against "Board.vm" changes nothing.
			if (!string.Equals(projectFileName, DocumentFileName, StringComparison.OrdinalIgnoreCase))
			{
				Initialize(projectFileName);
			}
		}

		IReadOnlyCollection<IGroupType> IVariantManagerDocument.AvailableGroupTypes => availableGroupTypes;

		IReadOnlyCollection<IGroup> IVariantManagerDocument.Groups => groups;

		IReadOnlyCollection<IVariant> IVariantManagerDocument.Variants => variants;

		IReadOnlyCollection<IVariantComponent> IVariantManagerDocument.Components => components;

		IReadOnlyCollection<IParameter> IVariantManagerDocument.ProjectParameters => projectParameters;

		internal List<IGroupType> AvailableGroupTypes => availableGroupTypes;

		internal List<IVariant> Variants => variants;

		internal bool IsComponentsLoaded { get; set; }

		internal List<IVariantComponent> Components => components;

		internal List<IGroup> Groups => groups;

		internal Dictionary<Tuple<string, string>, IComponent> AvailableComponents => availableComponents;

		internal void AddParameter(IParameter parameter)
		{
			// A parameter whose name matches an existing one, ignoring case, is dropped.
			if (!parametersMap.ContainsKey(parameter.Name))
			{
				projectParameters.Add(parameter);
				parametersMap.Add(parameter.Name, parameter);
			}
		}
		
		internal void RemoveParameter(IParameter parameter)
		{
			if (parametersMap.ContainsKey(parameter.Name))
			{
				projectParameters.Remove(parameter);
				parametersMap.Remove(parameter.Name);
			}
		}

		internal void ClearParameters()
		{
			projectParameters.Clear();
			parametersMap.Clear();
		}

		internal IParameter GetParameterByName(string parameterName)
		{
			// Returns null when no project parameter of that name exists.
			if (parametersMap.ContainsKey(parameterName))
			{
				return parametersMap[parameterName];
			}

			return null;
		}
	}
}
