/*
 * Keeps the project's variant list and the id of the current variant. Every setter routes through
 * SetCurrentProjectVariantId, so after any call the current id is either NoVariations or the id of
 * an entry in Variants. An unknown id is logged as an error and replaced by NoVariations.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Compilation.Compiler
{
	using RT_Workspace;

	public class ProjectVariantsContainer
	{
		private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		public IReadOnlyList<ProjectVariant> Variants { get; private set; }

		public ProjectVariantId CurrentProjectVariantId { get; private set; } = ProjectVariantId.NoVariations;

		/// <summary>
		/// Keeps the current id but checks it again against the new list. If the new list lacks it,
		/// the current id falls back to NoVariations.
		/// </summary>
		public void SetProjectVariants(IReadOnlyList<ProjectVariant> variants)
		{
			Variants = variants;
			SetCurrentProjectVariantId(CurrentProjectVariantId);
		}

		public void SetProjectVariants(IReadOnlyList<ProjectVariant> variants, ProjectVariantId currentProjectVariantId)
		{
			Variants = variants;
			SetCurrentProjectVariantId(currentProjectVariantId);
		}

		public void SetCurrentProjectVariant(IProjectVariant newCurrentProjectVariant)
		{
			// A null variant selects NoVariations.
			ProjectVariantId newCurrentProjectVariantId = ProjectVariantId.NoVariations;
			if (newCurrentProjectVariant != null)
			{
				string uniqueId = newCurrentProjectVariant.DM_UniqueId();
				// A null or blank id such as "  " becomes "" before the id is built.
				if (string.IsNullOrWhiteSpace(uniqueId))
				{
					uniqueId = string.Empty;
				}
				
				string description = newCurrentProjectVariant.DM_Description();
				if (string.IsNullOrWhiteSpace(description))
				{
					description = string.Empty;
				}

				// The id built here still has to equal the Id of some entry in Variants; otherwise
				// the fallback below applies.
				newCurrentProjectVariantId = new (uniqueId, description);
			}

			SetCurrentProjectVariantId(newCurrentProjectVariantId);
		}

		private void SetCurrentProjectVariantId(ProjectVariantId newCurrentProjectVariantId)
		{
			// NoVariations is accepted without a lookup, even while Variants is null.
			if (newCurrentProjectVariantId != ProjectVariantId.NoVariations)
			{
				// A null Variants yields null here, so any other id is rejected. If ids repeat,
				// the first match is used.
				ProjectVariant correspondingVariation = Variants?.FirstOrDefault(v => v.Id == newCurrentProjectVariantId);
				if (correspondingVariation == null)
				{
					Logger.Error($"Cannot find any \"{newCurrentProjectVariantId}\" variant in the loaded ones. Setting to the \"{ProjectVariantId.NoVariations}\" variant.");
					newCurrentProjectVariantId = ProjectVariantId.NoVariations;
				}
			}

			CurrentProjectVariantId = newCurrentProjectVariantId;
		}
	}
}
