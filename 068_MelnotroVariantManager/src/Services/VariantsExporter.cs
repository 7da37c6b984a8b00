/*
 * Copies a variant-manager document's groups, options and variants into a project's variant
 * manager, replacing whatever groups and variants it held before. ExportToProject brackets the
 * work in a begin/end update pair and runs SaveGroups before SaveVariants. The groups pass fills a
 * map from each document option to the project option it created, and the variants pass reads that
 * map to link component variations back to their group options. The variant that was current is
 * remembered by its description, cleared, and looked up again by that description once the
 * variants are rebuilt. Component variations carry a variation kind and, where a part is given,
 * parameter overrides and, for alternates, a library link.
 */
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using RT_Workspace;
using System.Collections.Generic;

namespace Melnotro.VariantManager.Services
{
    /// <summary>
    /// Keeps no fields, so the option map and every other piece of state live only for one
    /// ExportToProject call.
    /// </summary>
    internal class VariantsExporter : Contracts.Services.IVariantsExporter
    {
        public void ExportToProject(IVariantManagerDocument document, object projectObj)
        {
            // Anything that is not an IProject, or a project whose variant manager is null, makes
            // the call return before any update bracket is opened.
            IProject proj = projectObj as IProject;
            if (proj?.DM_VariantManager() == null)
                return;

            // The finally block ends the update, marks the project modified and resets compile
            // times even when saving groups or variants throws partway.
            proj.DM_BeginUpdate();
            try
            {
                IVariantManager projVariants = proj.DM_VariantManager();
                // SaveGroups fills this map and SaveVariants reads it, so the two calls must run
                // in this order; reversed, every lookup would miss and no variation would get a
                // reference group option.
                Dictionary<Contracts.DataModel.Objects.IOption, IVariantGroupOption> optionMap = new Dictionary<Contracts.DataModel.Objects.IOption, IVariantGroupOption>();
                SaveGroups(document, projVariants, optionMap);
                SaveVariants(document, proj, projVariants, optionMap);
            }
            finally
            {
                proj.DM_EndUpdate();
                proj.DM_SetModified();
                proj.DM_ResetLastCompileTimeForAllDocuments();
            }
        }

        private void SaveGroups(IVariantManagerDocument document, IVariantManager variantManager, Dictionary<Contracts.DataModel.Objects.IOption, IVariantGroupOption> optionMap)
        {
            // Every existing group is removed first, so the document's groups replace the
            // project's groups rather than being merged with them.
            RemoveVariantGroups(variantManager);

            foreach (Contracts.DataModel.Objects.IGroup sourceGroup in document.Groups)
            {
                IVariantGroup targetGroup = variantManager.DM_AddGroup();
                targetGroup.DM_SetReferenceId(sourceGroup.Identity);
                targetGroup.DM_SetReferenceType(GetReferenceType(sourceGroup.Kind));
                targetGroup.DM_SetName(sourceGroup.Name);

                foreach (Contracts.DataModel.Objects.IOption sourceOption in sourceGroup.Options)
                {
                    IVariantGroupOption targetOption = targetGroup.DM_AddOption(sourceOption.Name);
                    // If the same option object appears in more than one group, only the first
                    // target option created for it stays in the map, though each group still gets
                    // its own target option.
                    if (!optionMap.ContainsKey(sourceOption))
                        optionMap.Add(sourceOption, targetOption);


                    // Each option scans every component of its group; a component gets a variation
                    // under this option only if it maps the option to a non-null part of a
                    // non-default kind.
                    foreach (Contracts.DataModel.Objects.IGroupComponent component in sourceGroup.Components)
                    {
                        if (!component.OptionToVariantPartMapping.ContainsKey(sourceOption))
                            continue;

                        Contracts.DataModel.Objects.IVariantPart variationPart = component.OptionToVariantPartMapping[sourceOption];
                        // The two default kinds are skipped here; in the per-variant pass they are
                        // written as eVariation_None instead.
                        if (variationPart == null || variationPart.Kind == VariationKind.FittedByDefault || variationPart.Kind == VariationKind.NotFittedByDefault)
                            continue;

                        IComponentVariation targetVariation = targetOption.DM_AddComponentVariation();
                        targetVariation.DM_SetUniqueId(component.Identity);
                        targetVariation.DM_SetPhysicalDesignator(component.Designator);
                        switch (variationPart.Kind)
                        {
                            case VariationKind.NotFitted:
                                targetVariation.DM_SetVariationKindWithNoCompilation(TVariationKind.eVariation_NotFitted);
                                break;
                            case VariationKind.AlternatelyFitted:
                                targetVariation.DM_SetVariationKindWithNoCompilation(TVariationKind.eVariation_Alternate);
                                // Passing false means the alternate library link is written as
                                // well as the parameter overrides.
                                SetAlternatePartVariation(targetVariation, variationPart, false);
                                break;
                            default:
                                // Any other kind leaves the variation with only its unique id and
                                // designator set.
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parameter, EngineeringChangeOrder and Option each map to their own source value; any
        /// other group kind falls back to the same value as Parameter.
        /// </summary>
        private TVaraintGroupSource GetReferenceType(Contracts.DataModel.Enums.GroupKind variantGroupKind)
        {
            switch (variantGroupKind)
            {
                case Contracts.DataModel.Enums.GroupKind.Parameter:
                    return TVaraintGroupSource.eVarGroupSource_Parameter;
                case Contracts.DataModel.Enums.GroupKind.EngineeringChangeOrder:
                    return TVaraintGroupSource.eVarGroupSource_ECO;
                case Contracts.DataModel.Enums.GroupKind.Option:
                    return TVaraintGroupSource.eVarGroupSource_PVOption;
                default:
                    return TVaraintGroupSource.eVarGroupSource_Parameter;
            }
        }

        private void RemoveVariantGroups(IVariantManager variantManager)
        {
            // Index 0 is removed until the count reaches zero, so deletion never depends on
            // indices that shift as items go.
            while (variantManager.DM_GroupCount() > 0)
                variantManager.DM_RemoveGroup(0);
        }

        private void SaveVariants(IVariantManagerDocument document, IProject project, IVariantManager variantManager, Dictionary<Contracts.DataModel.Objects.IOption, IVariantGroupOption> optionMap)
        {
            // Stays empty when no variant is current, and that empty name is then what is looked
            // up after the rebuild.
            string variantToSelectName = string.Empty;
            if (variantManager.DM_CurrentProjectVariant() != null)
            {
                variantToSelectName = variantManager.DM_CurrentProjectVariant().DM_Description();
                // The current variant is cleared before RemoveVariants deletes every variant, so
                // the project is not left pointing at a removed one.
                project.DM_SetCurrentProjectVariant(null);
            }

            RemoveVariants(variantManager);
            CreateVariants(document, variantManager, optionMap);

            // Reselection goes by description: if "Assembled" was current and the document still
            // has a variant named "Assembled", the newly created variant of that name becomes
            // current through the silent setter.
            project.DM_SetCurrentProjectVariantSilent(variantManager.DM_FindProjectVariant(variantToSelectName));
        }

        private void RemoveVariants(IVariantManager variantManager)
        {
            // Same index-0 removal loop as for groups, emptying every variant before
            // CreateVariants adds the document's ones.
            while (variantManager.DM_VariantCount() > 0)
                variantManager.DM_RemoveVariant(0);
        }

        private void CreateVariants(IVariantManagerDocument document, IVariantManager variantManager, Dictionary<Contracts.DataModel.Objects.IOption, IVariantGroupOption> optionMap)
        {
            foreach (Contracts.DataModel.Objects.IVariant variant in document.Variants)
                CreateNewVariant(variantManager, document, variant, optionMap);
        }

        private void CreateNewVariant(IVariantManager variantManager, IVariantManagerDocument document, Contracts.DataModel.Objects.IVariant variant, Dictionary<Contracts.DataModel.Objects.IOption, IVariantGroupOption> optionMap)
        {
            // Each document variant becomes a new project variant, added in the document's order.
            IProjectVariant projectVariant = variantManager.DM_AddVariant();

            if (variant.Parameters.Count > 0)
                foreach (Contracts.DataModel.Objects.IParameter param in variant.Parameters)
                    projectVariant.DM_AddParameter(param.Name, param.Value);

            // The description set here is the name that SaveVariants later uses to reselect the
            // current variant.
            projectVariant.DM_SetDescription(variant.Name);
            projectVariant.DM_SetAllowFabricationOutputs(variant.AllowForFabricationOutputs);
            projectVariant.DM_SetAllowVariationPastMask(variant.AllowForPasteMask);

            // Variations come from the document's component list, not from the group components
            // used in SaveGroups.
            CreateComponentsVariations(document, variant, optionMap, projectVariant);
        }

        private void CreateComponentsVariations(IVariantManagerDocument document, Contracts.DataModel.Objects.IVariant variant, Dictionary<Contracts.DataModel.Objects.IOption, IVariantGroupOption> optionMap, IProjectVariant projectVariant)
        {
            foreach (Contracts.DataModel.Objects.IVariantComponent component in document.Components)
            {
                // A component adds nothing to this variant unless it maps the variant to a
                // non-null part.
                if (!component.VariantToPartMapping.ContainsKey(variant) || component.VariantToPartMapping[variant] == null)
                    continue;

                IComponentVariation targetVariation = projectVariant.DM_AddComponentVariation();
                targetVariation.DM_SetUniqueId(component.Identity);
                targetVariation.DM_SetPhysicalDesignator(component.Designator);
                // The group option reference is set only when the component maps this variant to a
                // non-null option that SaveGroups placed in the map; otherwise the variation has
                // no group reference.
                if (component.VariantToOptionMapping.ContainsKey(variant))
                {
                    Contracts.DataModel.Objects.IOption option = component.VariantToOptionMapping[variant];
                    if (option != null && optionMap.ContainsKey(option))
                        targetVariation.DM_SetReferenceGroupOption(optionMap[option].DM_UniqueId());
                }

                Contracts.DataModel.Objects.IVariantPart variantPart = component.VariantToPartMapping[variant];
                switch (variantPart.Kind)
                {
                    // Both default kinds become eVariation_None but still receive the part's
                    // parameter overrides; passing true skips the library link.
                    case VariationKind.FittedByDefault:
                    case VariationKind.NotFittedByDefault:
                        targetVariation.DM_SetVariationKindWithNoCompilation(TVariationKind.eVariation_None);
                        SetAlternatePartVariation(targetVariation, variantPart, true);
                        break;
                    case VariationKind.NotFitted:
                        targetVariation.DM_SetVariationKindWithNoCompilation(TVariationKind.eVariation_NotFitted);
                        break;
                    // Alternates get the variation kind, the parameter overrides and the full
                    // alternate library link.
                    case VariationKind.AlternatelyFitted:
                        targetVariation.DM_SetVariationKindWithNoCompilation(TVariationKind.eVariation_Alternate);
                        SetAlternatePartVariation(targetVariation, variantPart, false);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// A null part returns without changes; otherwise one parameter variation is added per part
        /// parameter, in the part's order.
        /// </summary>
        private void SetAlternatePartVariation(IComponentVariation variation, Contracts.DataModel.Objects.IVariantPart partVariation, bool fittedAlternate)
        {
            if (partVariation == null)
                return;

            foreach (Contracts.DataModel.Objects.IParameter param in partVariation.Parameters)
            {
                IParameterVariation targetParameterVar = variation.DM_AddParameterVariation();
                targetParameterVar.DM_SetParameterName(param.Name);
                targetParameterVar.DM_SetVariedValue(param.Value);
            }

            // Only true alternates, with fittedAlternate false, get a library link; default-fitted
            // variations keep overrides only.
            if (!fittedAlternate)
            {
                // Every library identity field of the part, from design item and vault GUIDs to
                // footprint, is copied onto the variation's alternate link.
                IComponentLibraryLink lib = variation.DM_AlternateLibraryLink();
                lib.DM_SetDesignItemID(partVariation.DesignItemId);
                lib.DM_SetVaultGUID(partVariation.VaultGuid);
                lib.DM_SetItemGUID(partVariation.ItemGuid);
                lib.DM_SetRevisionGUID(partVariation.RevisionGuid);
                lib.DM_SetSymbolReference(partVariation.SymbolReference);
                lib.DM_SetLibraryIdentifier(partVariation.LibraryIdentifier);
                lib.DM_SetSourceLibraryName(partVariation.SourceLibraryName);
                lib.DM_SetUseLibraryName(partVariation.UseLibraryName);
                lib.DM_SetDatabaseTableName(partVariation.DatabaseTableName);
                lib.DM_SetUseDBTableName(partVariation.UseDBTableName);
                lib.DM_SetFootprint(partVariation.FootprintName);
            }
        }
    }
}
