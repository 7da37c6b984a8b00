/*
 * Collects the parameter names used by a project's schematic sheets and their BOM components,
 * returning them as a sorted list. When the project's BOM_PartType outputer has a VisibleOrder
 * setting, only names listed there are kept; without one, every name passes. GetDocuments walks
 * the sheet hierarchy recursively, and components are filtered for BOM exclusion and not-fitted
 * variants before their parameters are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using EDP;

namespace GalroZo.Source_Code
{
	class PropertiesExtractor
	{
		private const string _defaultPnProperty = "Library Reference (Default)";

		/// <summary>
		/// A null visible list means no filter; a HashSet removes duplicates, and the result is
		/// sorted with the default string comparer.
		/// </summary>
		public ICollection<string> GetProperties(IProject currentProject, bool includeLibRef = false, bool includeDesignators = true)
		{
			if (currentProject.DM_NeedsCompile())
                currentProject.DM_Compile();
			IEnumerable<string> properties = GetBOMVisibleProperties();

			List<IDocument> documents = GetDocuments(currentProject);
			var extractedProperties = new HashSet<string>();
			List<IComponent> components = new List<IComponent>();
			foreach (IDocument currentDocument in documents)
			{
			    int count = currentDocument.DM_ParameterCount();
				for (int param = 0; param < count; ++param)
				{
					IParameter p = currentDocument.DM_Parameters(param);
					string name = p.DM_Name();
					// Names are matched against the visible list case-insensitively.
					if (properties == null || properties.Any(prop => prop.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
						extractedProperties.Add(name);
				}

			    int componentCount = currentDocument.DM_ComponentCount();
				for (int component = 0; component < componentCount; ++component)
				{
					IComponent c = currentDocument.DM_Components(component);
					// Components whose kind name contains "NoBOM" or whose unique id contains "@"
					// are left out of the BOM.
					if (c.DM_ComponentKind().ToString().Contains("NoBOM") || c.DM_UniqueId().Contains("@"))
						continue;

					var projectVariant = currentProject.DM_CurrentProjectVariant();
					if (projectVariant != null)
					{
						// Under an active project variant, a component the variant marks as not
						// fitted is skipped.
						IComponentVariation variant = projectVariant.DM_FindComponentVariationByDesignator(c.DM_PhysicalDesignator());
						if (variant != null && variant.DM_VariationKind() == TVariationKind.eVariationKind_NotFitted)
							continue;
					}

					components.Add(c);
				}
			}

			foreach (IComponent c in components)
			{
				int paramCount = c.DM_ParameterCount();
				for (int param = 0; param < paramCount; ++param)
				{
					IParameter p = c.DM_Parameters(param);
					string name = p.DM_Name();
					if (properties == null || properties.Any(prop => prop.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
						extractedProperties.Add(name);
				}

				// These two names are added only if the visible list has them in exactly this
				// case, designators were requested, and at least one component was kept.
				if (properties?.Any(p => string.Equals(p, "LogicalDesignator")) == true && includeDesignators)
					extractedProperties.Add("LogicalDesignator");

				if (properties?.Any(p => string.Equals(p, "Designator")) == true && includeDesignators)
					extractedProperties.Add("Designator");
			}

			// Added even when the visible list does not contain it.
			if (includeLibRef)
				extractedProperties.Add(_defaultPnProperty);

			List<string> finalResult = extractedProperties.ToList();
			finalResult.Sort();
			return finalResult;
		}

		/// <summary>
		/// Schematic documents with an indent level of 0 or 1 are taken as roots, and each is
		/// followed by all its descendants.
		/// </summary>
		List<IDocument> GetDocuments(IProject project)
		{
			var documents = new List<IDocument>();
			int docsCount = project.DM_PhysicalDocumentCount();
			for (int docId = 0; docId < docsCount; ++docId)
			{
				IDocument doc = project.DM_PhysicalDocuments(docId);
				int docIndent = doc.DM_IndentLevel();
				if (doc.DM_DocumentKind().Equals("SCH", StringComparison.InvariantCultureIgnoreCase) && docIndent < 2)
				{
					documents.Add(doc);
					GetDocumentsHelper(doc, documents);
				}
			}
			return documents;
		}

		#region Detect Documents Helpers
		/// <summary>
		/// Depth-first: each child is appended just before its own children.
		/// </summary>
		static void GetDocumentsHelper(IDocument document, List<IDocument> documents)
		{
			int count = document.DM_ChildDocumentCount();
			if (count < 1)
				return;

			for (int i = 0; i < count; ++i)
			{
				IDocument childDoc = document.DM_ChildDocuments(i);
				documents.Add(childDoc);
				GetDocumentsHelper(childDoc, documents);
			}
		}
		#endregion

		/// <summary>
		/// Returns null when there is no BOM_PartType outputer, it has no parameters, or
		/// VisibleOrder is missing or blank; only the first VisibleOrder parameter is used.
		/// </summary>
		public IEnumerable<string> GetBOMVisibleProperties()
		{
			IOutputer outputer = DataManager.GetCurrentProject().DM_Outputers("BOM_PartType");
			if (outputer == null || outputer.DM_ParameterCount() == 0)
				return null;

			string visibleOrder = null;

            int count = outputer.DM_ParameterCount();
			for (int param = 0; param < outputer.DM_ParameterCount(); ++param)
			{
				IParameter p = outputer.DM_Parameters(param);
				string name = p.DM_Name();
				string value = p.DM_Value();
				if ("VisibleOrder".Equals(name, StringComparison.OrdinalIgnoreCase))
				{
					visibleOrder = value;
					break;
				}
			}

			if (String.IsNullOrWhiteSpace(visibleOrder))
				return null;

			// Each "name=number" pair yields its name; for example "Comment=1,Designator=2" gives
			// Comment and Designator. The sequence is lazy, so the Select runs again on every
			// enumeration, such as each Any call in GetProperties.
			return Regex.Matches(visibleOrder, @"([\w\/ -]*)=(\d+)").Cast<Match>().Select(m => m.Groups[1].Value);
			
		}
	}
}
