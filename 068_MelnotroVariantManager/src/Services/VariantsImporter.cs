/*
 * Reads a project's variant setup into a variant manager document, and later brings that document
 * back in line with the project's current design. Import first turns each project variant group
 * into a Group with its components and options, and records each option by unique id. It then
 * reads the variants: each component's variation becomes a part and, when its option id was
 * recorded, is linked to that option and its group. Synchronizing rebuilds groups from the
 * schematic documents, sheet symbols and component classes, matches them by identity to existing
 * groups, updates matches in place, adds new groups and flags or removes those no longer found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Loading;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.DataModel;
using Melnotro.VariantManager.DataModel.Objects;
using Melnotro.VariantManager.DataModel.Primitives;
using Melnotro.VariantManager.Repositories;
using Melnotro.VariantManager.UI.Properties;
using RT_Workspace;
using IComponent = RT_Workspace.IComponent;

namespace Melnotro.VariantManager.Services
{
    /// <summary>
    /// Holds no fields, so all working state lives in the dictionaries that each public call builds
    /// and passes down to its helpers.
    /// </summary>
    internal class VariantsImporter : IVariantsImporter
    {
        /// <summary>
        /// Returns null when projectObj is not an IProject or has no variant manager. Otherwise it
        /// fills the document's groups and variants and returns the map of group, variant and
        /// selected option. The document must be a VariantManagerDocument, since the cast below
        /// throws for any other IVariantManagerDocument.
        /// </summary>
        public IGroupSelectedOptionMap ImportFromProject(IVariantManagerDocument document, object projectObj, bool usePhysical = false)
        {
            var project = projectObj as IProject;

            if (project?.DM_VariantManager() is null)
            {
                return null;
            }

            var groupSelectedOptionMap = new GroupSelectedOptionMap();

            var variantManagerDocument = (VariantManagerDocument)document;
            var variantManager = project.DM_VariantManager();
            // Maps a project option's unique id to the Group and Option built for it. LoadGroups
            // fills it and LoadVariants reads it, so groups must be loaded first or no variant
            // would find its option.
            var optionMap = new Dictionary<string, Tuple<Group, Option>>();

            LoadGroups(project, variantManagerDocument, variantManager, optionMap);

            LoadVariants(variantManagerDocument, usePhysical, project, variantManager, optionMap, groupSelectedOptionMap);

            return groupSelectedOptionMap;
        }

        /// <summary>
        /// Builds one Group per project variant group, in the project's order, and fills its
        /// components according to its kind before loading its options. Lookups used by
        /// component-class groups are built lazily on the first such group and reused by later
        /// ones.
        /// </summary>
        private void LoadGroups(IProject project, VariantManagerDocument document, IVariantManager variantManager, Dictionary<string, Tuple<Group, Option>> optionMap)
        {
            IEnumerable<IComponentClass> allClasses = null;
            Dictionary<string, IComponent> componentPhysDesignatorMap = null;

            // The flattened document supplies both the full component list and, later, the sheet
            // symbols and component classes.
            var flattened = project.DM_DocumentFlattened();
            var allComponents = VariantManagerRepository.GetComponentsFromDocument(flattened);

            // Components are indexed by owning document id, ignoring case, so schematic and sheet
            // groups can fetch a sheet's components without scanning every component again.
            var documentsIdToComponentsMap = new Dictionary<string, List<IComponent>>(StringComparer.OrdinalIgnoreCase);
            FillDocumentMap(allComponents, documentsIdToComponentsMap);
            
            var groupCount = variantManager.DM_GroupCount();
            for (var i = 0; i < groupCount; i++)
            {
                var group = variantManager.DM_Group(i);

                var id = group.DM_ReferenceId();
                var referenceType = GetGroupType(group.DM_ReferenceType());

                var newGroup = new Group(id, group.DM_Name(), referenceType);

                // A group of any other kind, such as Undefined, gets no components but is still
                // added and still gets its options.
                switch (newGroup.Kind)
                {
                    case GroupKind.Schematic:
                        GetDocumentGroupComponents(project, document, newGroup, documentsIdToComponentsMap);
                        break;
                    case GroupKind.Sheet:
                        GetSheetSymbolGroupComponents(flattened, document, newGroup, documentsIdToComponentsMap);
                        break;
                    case GroupKind.ComponentClass:
                        if (allClasses is null)
                        {
                            allClasses = DxpHelper.GetComponentClasses(flattened).ToList();
                        }

                        // Indexes components by physical designator so class members, which are
                        // listed by that designator, can be resolved. When two components share a
                        // designator, only the first is kept.
                        if (componentPhysDesignatorMap is null)
                        {
                            componentPhysDesignatorMap = new Dictionary<string, IComponent>(StringComparer.OrdinalIgnoreCase);
                            foreach (var component in allComponents)
                            {
                                var physDesignator = component.DM_PhysicalDesignator();
                                if (!componentPhysDesignatorMap.ContainsKey(physDesignator))
                                {
                                    componentPhysDesignatorMap.Add(physDesignator, component);
                                }
                            }
                        }

                        var componentClass = allClasses.FirstOrDefault(cls => string.Equals(newGroup.Name, cls.DM_Name(), StringComparison.OrdinalIgnoreCase));
                        if (componentClass is null)
                        {
                            // A component-class group whose class is not found by name, ignoring
                            // case, is neither added to the document nor given options. Its
                            // options therefore never enter optionMap, and variant links to them
                            // are dropped by LoadVariants.
                            continue;
                        }

                        GetComponentClassesComponents(document, componentClass, componentPhysDesignatorMap, newGroup, flattened);
                        break;
                }

                document.Groups.Add(newGroup);

                // Options are loaded only after the components are added, because each option's
                // variations are matched against the group's components at that time.
                LoadGroupOptions(optionMap, group, newGroup);
            }
        }

        /// <summary>
        /// Groups components by the DocumentID of their logical owner document. A component with no
        /// owner is left out. The map's comparer decides case sensitivity, and both callers pass
        /// OrdinalIgnoreCase.
        /// </summary>
        private void FillDocumentMap(IList<IComponent> allComponents, Dictionary<string, List<IComponent>> documentIdToComponentMap)
        {
            foreach (var component in allComponents)
            {
                var document = component.DM_LogicalOwnerDocument();
                if (document != null)
                {
                    var documentId = document.DM_DocumentID();
                    if (!documentIdToComponentMap.ContainsKey(documentId))
                    {
                        documentIdToComponentMap.Add(documentId, new List<IComponent>());
                    }
                    documentIdToComponentMap[documentId].Add(component);
                }
            }
        }

        /// <summary>
        /// Resolves each member name of the class through the designator map and adds the matching
        /// component, registered in the document through the repository, as a GroupComponent. Names
        /// with no matching designator are skipped without notice.
        /// </summary>
        private void GetComponentClassesComponents(VariantManagerDocument document, IComponentClass componentClass, Dictionary<string, IComponent> componentPhysDesignatorMap, Group newGroup, IDocument flattened)
        {
            var memberCount = componentClass.DM_MemberCount();
            for (var j = 0; j < memberCount; j++)
            {
                var memberName = componentClass.DM_Members(j);
                if (componentPhysDesignatorMap.ContainsKey(memberName))
                {
                    var dxpComponent = componentPhysDesignatorMap[memberName];
                    var component = new GroupComponent(VariantManagerRepository.AddComponentToDocumentImpl(document, dxpComponent, dxpComponent.DM_LogicalOwnerDocument()));
                    newGroup.AddComponent(component);
                }
            }
        }

        /// <summary>
        /// Each project option becomes a Single-kind Option on the group. When two options share a
        /// unique id, the first one recorded in optionMap wins.
        /// </summary>
        private void LoadGroupOptions(Dictionary<string, Tuple<Group, Option>> optionMap, IVariantGroup group, Group newGroup)
        {
            var optionCount = group.DM_OptionCount();
            for (var j = 0; j < optionCount; j++)
            {
                var option = group.DM_Option(j);

                var opt = new Option(option.DM_Name(), GroupVariationKind.Single);
                newGroup.AddOption(opt);
                if (!optionMap.ContainsKey(option.DM_UniqueId()))
                {
                    optionMap.Add(option.DM_UniqueId(), new Tuple<Group, Option>(newGroup, opt));
                }

                // For every GroupComponent already in the group, it looks up that component's
                // variation in this option by its identity. Where one exists, it maps the option
                // to the part built from that variation; components without a variation get no
                // entry for this option.
                foreach (var component in newGroup.Components.OfType<GroupComponent>())
                {
                    var variation = option.DM_FindComponentVariationByUniqueId(component.Identity);

                    if (variation != null)
                    {
                        component.Mapping.Add(opt, GetVariantPart(component.Component, variation));
                    }
                }
            }
        }

        /// <summary>
        /// Finds the flattened sheet symbol whose unique id equals the group identity, ignoring
        /// case, and adds the components of each of its child sheets. If no symbol matches, the
        /// group stays empty.
        /// </summary>
        private void GetSheetSymbolGroupComponents(IDocument flattened, VariantManagerDocument document, Group newGroup, Dictionary<string, List<IComponent>> documentsIdToComponentsMap)
        {
            var symbol = flattened.GetSheetSymbols().FirstOrDefault(smb => string.Equals(smb.DM_UniqueId(), newGroup.Identity, StringComparison.OrdinalIgnoreCase));
            if (symbol != null)
            {
                var sheetCount = symbol.DM_ChildSheetCount();
                for (var j = 0; j < sheetCount; j++)
                {
                    var childSheet = symbol.DM_ChildSheet(j);
                    if (documentsIdToComponentsMap.ContainsKey(childSheet.DM_DocumentID()))
                    {
                        VariantManagerRepository.AddComponentsToGroup(document , documentsIdToComponentsMap[childSheet.DM_DocumentID()], newGroup, childSheet);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a schematic document whose file name equals the group identity, and otherwise
        /// for one whose file name without extension equals the group name, both ignoring case. For
        /// example, a group named "main" with a non-matching identity still finds "Main.SchDoc" by
        /// the second lookup.
        /// </summary>
        private void GetDocumentGroupComponents(IProject project, VariantManagerDocument document, Group newGroup, Dictionary<string, List<IComponent>> documentsIdToComponentsMap)
        {
            var allDocs = project.GetSchematicDocuments().ToList();
            var doc = allDocs.FirstOrDefault(d => string.Equals(d.DM_FileName(), newGroup.Identity, StringComparison.OrdinalIgnoreCase)) ??
                      allDocs.FirstOrDefault(d => string.Equals(Path.GetFileNameWithoutExtension(d.DM_FileName()), newGroup.Name, StringComparison.OrdinalIgnoreCase));
            // With no matching document the group keeps no components, but LoadGroups still adds
            // it.
            if (doc is null)
            {
                return;
            }

            if (documentsIdToComponentsMap.ContainsKey(doc.DM_DocumentID()))
            {
                VariantManagerRepository.AddComponentsToGroup(document, documentsIdToComponentsMap[doc.DM_DocumentID()], newGroup, doc);
            }
        }

        /// <summary>
        /// Maps the project's group source to a GroupKind. Any source not listed becomes Undefined.
        /// </summary>
        private GroupKind GetGroupType(TVaraintGroupSource referenceType)
        {
            switch (referenceType)
            {
                case TVaraintGroupSource.eVaraintGroupSourceDesignFile:
                    return GroupKind.Schematic;
                case TVaraintGroupSource.eVaraintGroupSourceSheetSymbol:
                    return GroupKind.Sheet;
                case TVaraintGroupSource.eVaraintGroupSourceComponentClass:
                    return GroupKind.ComponentClass;
                default:
                    return GroupKind.Undefined;
            }
        }

        /// <summary>
        /// Builds one Variant per project variant and links each document component to its
        /// variation in that variant. Components found only by designator are collected and
        /// reported in one warning once all variants are read.
        /// </summary>
        private void LoadVariants(VariantManagerDocument document, bool usePhysical, IProject project, IVariantManager variantManager, Dictionary<string, Tuple<Group, Option>> optionDataMap, GroupSelectedOptionMap selectedGroupOptionMap)
        {
            var missingVariants = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var currentVariant = project.DM_CurrentProjectVariant();
            var variantsCount = variantManager.DM_VariantCount();
            for (var i = 0; i < variantsCount; i++)
            {
                var variant = variantManager.DM_Variant(i);

                var newVariant = new Variant(variant.DM_Description());

                newVariant.AllowForFabricationOutputs = variant.DM_AllowFabricationOutputs();
                newVariant.AllowForPasteMask = variant.DM_AllowVariationPastMask();

                // With usePhysical set and a current variant present, every other variant is
                // skipped, compared by reference. Such a variant gets no parts or parameters and
                // is not added to document.Variants.
                if (usePhysical && currentVariant != null && variant != currentVariant)
                {
                    newVariant.IsIgnorable = true;
                    continue;
                }

                // First pass: collects every variation reached by some component's unique id. The
                // second pass uses this set to stop a designator fallback from claiming a
                // variation that already belongs to another component.
                var matchedVariations = new HashSet<IComponentVariation>();
                foreach (var componentRaw in document.Components)
                {
                    var cv = FindComponentVariant(variant, componentRaw);

                    if (cv != null && !matchedVariations.Contains(cv))
                    {
                        matchedVariations.Add(cv);
                    }
                }


                foreach (var component in document.Components)
                {
                    // Each component must be a VariantComponent, since it is cast to that type
                    // below. If no variation is found by identity, the component falls back to its
                    // designator; it is skipped when that also fails or when the variation was
                    // matched by id in the first pass.
                    var cv = FindComponentVariant(variant, component);
                    if (cv is null)
                    {
                        cv = variant.DM_FindComponentVariationByDesignator(component.Designator);
                        if (cv is null || matchedVariations.Contains(cv))
                        {
                            continue;
                        }

                        // A variation reached only through the designator is still used, but its
                        // physical designator is recorded for the warning shown at the end.
                        missingVariants.Add(cv.DM_PhysicalDesignator());
                    }

                    ((VariantComponent)component).VariantToPartMapping.Add(newVariant, GetVariantPart(((VariantComponent)component).Component, cv));


                    // The variation names the project option it came from. Only ids recorded by
                    // LoadGroupOptions link the component to that option and record the group,
                    // variant and option choice; unknown or empty ids leave the component with a
                    // part but no option.
                    var optionId = cv.DM_ReferenceGroupOption();

                    if (!string.IsNullOrEmpty(optionId) && optionDataMap.ContainsKey(optionId))
                    {
                        ((VariantComponent)component).VariantToOptionMapping.Add(newVariant,
                            optionDataMap[optionId].Item2);
                        selectedGroupOptionMap.AddRecord(optionDataMap[optionId].Item1, newVariant, optionDataMap[optionId].Item2);
                    }
                }

                // Copies the variant's non-null parameters, with each type taken from the
                // repository by name.
                var count = variant.DM_ParameterCount();
                for (var j = 0; j < count; j++)
                {
                    var parameterName = variant.DM_Parameters(j);
                    if (parameterName != null)
                    {
                        newVariant.AddParameter(new Parameter(parameterName.DM_Name(), parameterName.DM_Value(), VariantManagerRepository.GetParameterType(parameterName.DM_Name())));
                    }
                }

                document.Variants.Add(newVariant);
            }

            // Shows one warning for all variants together, listing the recorded designators joined
            // by ", ". For example, fallbacks for R5 and C2 give "R5, C2", in the set's
            // enumeration order.
            if (missingVariants.Count > 0)
            {
                var variantsStr = string.Join(", ", missingVariants);

                MessageBox.ShowWarning(string.Format(Resources.System_IncrecctVariantsLinks, variantsStr, Environment.NewLine), "Warning");
            }
        }

        /// <summary>
        /// Not-fitted and fitted variations return the NotFitted and Fitted values of VariantPart.
        /// Any other kind is built as an Alternate part from the variation's alternate library
        /// link, with its varied parameters added.
        /// </summary>
        private IVariantPart GetVariantPart(Component component, IComponentVariation componentVariation)
        {
            if (componentVariation.DM_VariationKind() == TVariationKind.eVariationKind_NotFitted)
            {
                return VariantPart.NotFitted;
            }
            
            if (componentVariation.DM_VariationKind() == TVariationKind.eVariationKind_Fitted)
            {
                return VariantPart.Fitted;
            }
            

            // The design item id serves as the part's id, its Name and its DesignItemId.
            var alternativeLib = componentVariation.DM_AlternateLibraryLink();
            var variantPart = new VariantPart(alternativeLib.DM_DesignItemID(), VariationKind.Alternate)
                {
                    IsManaged = alternativeLib.DM_IsLinkedToVault(),
                    Name = alternativeLib.DM_DesignItemID(),
                    VaultGuid = alternativeLib.DM_VaultGUID(),
                    ItemGuid = alternativeLib.DM_ItemGUID(),
                    RevisionGuid = alternativeLib.DM_RevisionGUID(),
                    SymbolReference = alternativeLib.DM_SymbolReference(),
                    DesignItemId = alternativeLib.DM_DesignItemID(),
                    LibraryIdentifier = alternativeLib.DM_LibraryIdentifier(),
                    SourceLibraryName = alternativeLib.DM_SourceLibraryName(),
                    UseLibraryName = alternativeLib.DM_UseLibraryName(),
                    DatabaseTableName = alternativeLib.DM_DatabaseTableName(),
                    UseDBTableName = alternativeLib.DM_UseDBTableName(),
                    FootprintName = alternativeLib.DM_Footprint()
                };
            
            if (variantPart.Kind == VariationKind.Alternate)
            {
                variantPart.IsDirty = true;
            }
            
            var count = componentVariation.DM_VariationCount();
            for (var j = 0; j < count; j++)
            {
                var variation = componentVariation.DM_Variations(j);

                if (variation != null)
                {
                    // A varied parameter named "Description", ignoring case, also sets the part's
                    // description, and is still added as an ordinary parameter below.
                    if (string.Equals(variation.DM_ParameterName(), "Description", StringComparison.OrdinalIgnoreCase))
                    {
                        variantPart.Description = variation.DM_VariedValue();
                    }

                    var parameter = new Parameter(variation.DM_ParameterName(), variation.DM_VariedValue(), VariantManagerRepository.GetParameterType(variation.DM_ParameterName()));
                    // A parameter can be varied unless it is a system parameter, with the
                    // exception of system parameters on the varied list. For example, a system
                    // parameter that is not on that list gives false.
                    parameter.CanBeVaried = !VariantManagerRepository.SystemParameters.Contains(parameter.Name) || VariantManagerRepository.VariedSystemParameters.Contains(parameter.Name);

                    var parameterInComponent = component.GetParameterByName(parameter.Name);
                    if (parameterInComponent != null)
                    {
                        // The component's own parameter with the same name can only narrow this:
                        // if it cannot be varied, the varied copy cannot be either.
                        if (!parameterInComponent.CanBeVaried)
                        {
                            parameter.CanBeVaried = false;
                        }

                        if (!variantPart.IsDirty && variantPart.Kind == VariationKind.UnManaged && !string.Equals(parameter.Value, parameterInComponent.Value))
                        {
                            variantPart.IsDirty = true;
                        }
                    }


                    variantPart.AddParameter(parameter);
                }
            }

            return variantPart;
        }

        /// <summary>
        /// Returns null when the variant or the component's data model is missing. Otherwise it
        /// looks the component up by unique id.
        /// </summary>
        private IComponentVariation FindComponentVariant(IProjectVariant projectVariant, IVariantComponent variantComponent)
        {
            if (projectVariant == null || variantComponent?.Component is null)
            {
                return null;
            }

            var cv = projectVariant.DM_FindComponentVariationByUniqueId(variantComponent.Identity);
            // Only when the unique-id lookup fails and the component's UniqueIdPath is the literal
            // "$$$" is the identity tried a second time, as a unique id name.
            if (cv is null && variantComponent.Component.UniqueIdPath == "$$$")
            {
                cv = projectVariant.DM_FindComponentVariationByUniqueIdName(variantComponent.Identity);
            }

            return cv;
        }

        /// <summary>
        /// Returns without doing anything when project is not an IProject. The four steps are
        /// awaited one after another on thread-pool threads, and their order matters: the old-group
        /// maps must be filled before SynchronizeGroups removes matched entries from them, and
        /// components are reconciled against the same newGroups afterwards.
        /// </summary>
        public async Task SynchronizeData(IVariantManagerDocument document, object project)
        {
            if (!(project is IProject proj))
            {
                return;
            }

            var flattened = proj.DM_DocumentFlattened();
            var allComponents = VariantManagerRepository.GetComponentsFromDocument(flattened);

            var documentsIdToComponentsMap = new Dictionary<string, List<IComponent>>(StringComparer.OrdinalIgnoreCase);
            FillDocumentMap(allComponents, documentsIdToComponentsMap);
            
            var documents = proj.GetSchematicDocuments();

            // These maps index the document's current groups by identity, one per kind. Whatever
            // SynchronizeGroups leaves in them at the end is treated as no longer present in the
            // project.
            var documentToGroupMap = new Dictionary<string, IGroup>();
            var componentClassToGroupMap = new Dictionary<string, IGroup>();
            var sheetSymbolToGroupMap = new Dictionary<string, IGroup>();

            await Task.Run(() => { FillGroupMapsByType(document, documentToGroupMap, sheetSymbolToGroupMap, componentClassToGroupMap); });
            var newGroups = await Task.Run(() => GetProjectGroups(flattened, documents, allComponents, documentsIdToComponentsMap));
            await Task.Run(() => { SynchronizeGroups(document, newGroups, documentToGroupMap, sheetSymbolToGroupMap, componentClassToGroupMap); });
            await Task.Run(() => { SynchronizeVariantComponents(document, newGroups); });
        }

        /// <summary>
        /// Reconciles the document's component list with every component that appears in the
        /// rebuilt groups, matched by identity. Old components found again get their parameters
        /// replaced, old ones not found are removed, and new ones are added both to Components and
        /// to AvailableComponents.
        /// </summary>
        private void SynchronizeVariantComponents(IVariantManagerDocument document, IList<IGroup> newGroups)
        {
            var variantManagerDocument = (VariantManagerDocument)document;
            var oldComponentMap = new Dictionary<string, VariantComponent>();
            foreach (var variantComponent in document.Components.OfType<VariantComponent>())
            {
                // Keys here use the default case-sensitive comparer, and two VariantComponents
                // with the same identity would make Add throw.
                oldComponentMap.Add(variantComponent.Identity, variantComponent);
            }

            var newVariantComponentsMap = new Dictionary<string, IGroupComponent>();
            foreach (var group in newGroups)
            {
                foreach (var component in group.Components)
                {
                    // A component can appear in several rebuilt groups; the first occurrence by
                    // identity is the one kept.
                    if (!newVariantComponentsMap.ContainsKey(component.Identity))
                    {
                        newVariantComponentsMap.Add(component.Identity, component);
                    }
                }
            }

            foreach (var oldComponent in oldComponentMap)
            {
                if (!newVariantComponentsMap.ContainsKey(oldComponent.Key))
                {
                    variantManagerDocument.Components.Remove(oldComponentMap[oldComponent.Key]);
                }
                else
                {
                    SynchronizeParameters(oldComponent.Value, newVariantComponentsMap[oldComponent.Key]);
                    // Removing matched identities leaves newVariantComponentsMap holding only
                    // components the document did not have, and those are the ones added below.
                    newVariantComponentsMap.Remove(oldComponent.Key);
                }
            }

            foreach (var newComponent in newVariantComponentsMap)
            {
                var dataModelComponent = (Component)newComponent.Value.Component;
                variantManagerDocument.Components.Add(new VariantComponent(dataModelComponent));
                // AvailableComponents is keyed by the pair of source document name and identity.
                variantManagerDocument.AvailableComponents.Add(new Tuple<string, string>(dataModelComponent.SourceDocumentName, dataModelComponent.Identity), dataModelComponent);
            }
        }

        /// <summary>
        /// Replaces the destination's parameters wholesale with the source component's parameter
        /// objects, in the source order.
        /// </summary>
        private void SynchronizeParameters(VariantComponent destination, IGroupComponent source)
        {
            destination.Component.ClearParameters();
            foreach (var parameter in source.Component.Parameters)
            {
                destination.Component.AddParameter(parameter);
            }
        }

        /// <summary>
        /// Matches each rebuilt group to an existing group of the same kind by identity. Matches
        /// are updated in place and removed from the lookup, and unmatched new groups are appended
        /// to their group type. The two component collections are shared across all groups, so a
        /// component updated through one group is reused as the same instance in the others.
        /// </summary>
        private void SynchronizeGroups(
            IVariantManagerDocument document,
            IList<IGroup> newGroups,
            Dictionary<string, IGroup> documentGroupMap,
            Dictionary<string, IGroup> symbolGroupMap,
            Dictionary<string, IGroup> classGroupMap)
        {
            var synchronizedComponents = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var addedComponents = new Dictionary<string, IGroupComponent>(StringComparer.OrdinalIgnoreCase);

            var variantManagerDocument = (VariantManagerDocument)document;

            // Sheet groups can occur several times with the same identity, as channels, so all old
            // sheet groups are collected under their identity and every one of them is updated.
            var channelsMap = new Dictionary<string, List<IGroup>>();
            FillChannels(channelsMap, document);

            foreach (var newGroup in newGroups)
            {
                // Groups of Undefined kind have no lookup and are skipped entirely.
                var oldGroupsLookup = GetProjectGroupMapByKind(newGroup.Kind, documentGroupMap, symbolGroupMap, classGroupMap);
                if (oldGroupsLookup != null)
                {
                    // The group type is fetched or created even for a matched group, so the kind's
                    // type exists in the document whenever it has at least one rebuilt group.
                    var groupType = GetOrCreateGroupTypeByKind(variantManagerDocument, newGroup.Kind);

                    if (oldGroupsLookup.ContainsKey(newGroup.Identity))
                    {
                        if (newGroup.Kind == GroupKind.Sheet && channelsMap.ContainsKey(newGroup.Identity))
                        {
                            foreach (var channel in channelsMap[newGroup.Identity])
                            {
                                SynchronizeGroupProperties(channel, newGroup, addedComponents, synchronizedComponents);
                            }
                        }
                        else
                        {
                            SynchronizeGroupProperties(oldGroupsLookup[newGroup.Identity], newGroup, addedComponents, synchronizedComponents);
                        }

                        // What remains in each lookup after this loop is the set of old groups
                        // with no rebuilt counterpart.
                        oldGroupsLookup.Remove(newGroup.Identity);
                    }
                    else
                    {
                        groupType.Groups.Add(newGroup);
                    }
                }
            }

            // Runs after every rebuilt group has been processed, so only groups left unmatched are
            // flagged.
            SetIsMissingForGroup(variantManagerDocument, documentGroupMap, GroupKind.Schematic);
            SetIsMissingForGroup(variantManagerDocument, symbolGroupMap, GroupKind.Sheet);
            SetIsMissingForGroup(variantManagerDocument, classGroupMap, GroupKind.ComponentClass);
        }

        /// <summary>
        /// Lists every Sheet-kind group in the document under its identity, keeping all duplicates,
        /// in the document's order.
        /// </summary>
        private void FillChannels(Dictionary<string, List<IGroup>> channelsMap, IVariantManagerDocument document)
        {
            foreach (var groupType in document.AvailableGroupTypes)
            {
                if (groupType.Kind == GroupKind.Sheet)
                {
                    foreach (var group in groupType.Groups)
                    {
                        if (!channelsMap.ContainsKey(group.Identity))
                        {
                            channelsMap.Add(group.Identity, new List<IGroup>());
                        }

                        channelsMap[group.Identity].Add(group);
                    }
                }
            }
        }

        /// <summary>
        /// Flags each leftover group as missing, then flags and removes every group in that kind's
        /// type with the same identity. The query is copied to a list before removal so the
        /// collection is not changed while it is being enumerated.
        /// </summary>
        private void SetIsMissingForGroup(IVariantManagerDocument document, Dictionary<string, IGroup> groupMap, GroupKind groupKind)
        {
            var groupType = document.AvailableGroupTypes.FirstOrDefault(x => x.Kind == groupKind) as GroupType;
            foreach (var group in groupMap.Values.OfType<Group>())
            {
                group.IsMissing = true;
                if (groupType != null)
                {
                    // The group itself carries this identity, so it is removed with its channels.
                    foreach (var channel in groupType.Groups.OfType<Group>().Where(x => x.Identity == group.Identity).ToList())
                    {
                        channel.IsMissing = true;
                        groupType.Groups.Remove(channel);
                    }
                }
            }
        }

        /// <summary>
        /// Copies name and description from the rebuilt group, then reconciles components by
        /// identity, ignoring case. Old components still present are updated once and recorded, new
        /// ones are added, and old ones left over are flagged and removed. A group holding two
        /// components with the same identity makes the Add below throw.
        /// </summary>
        private void SynchronizeGroupProperties(IGroup oldGroup, IGroup newGroup, Dictionary<string, IGroupComponent> addedComponents, HashSet<string> synchronizedComponents)
        {
            var group = (Group)oldGroup;
            group.Name = newGroup.Name;
            group.Description = newGroup.Description;

            var oldComponentMap = new Dictionary<string, IGroupComponent>(StringComparer.OrdinalIgnoreCase);
            foreach (var component in oldGroup.Components)
            {
                oldComponentMap.Add(component.Identity, component);
            }

            foreach (var newComponent in newGroup.Components)
            {
                // Already updated through another group, so it is only kept here and not updated
                // again; one this group lacks is added below as the instance already recorded.
                if (synchronizedComponents.Contains(newComponent.Identity) && oldComponentMap.Remove(newComponent.Identity))
                {
                    continue;
                }

                // On the first match the old instance is updated from the rebuilt component and
                // recorded in both shared collections, so later groups reuse it instead of the
                // rebuilt copy.
                if (oldComponentMap.ContainsKey(newComponent.Identity))
                {
                    SynchronizeComponentProperties(oldComponentMap[newComponent.Identity], newComponent);
                    addedComponents[newComponent.Identity] = oldComponentMap[newComponent.Identity];
                    oldComponentMap.Remove(newComponent.Identity);
                    synchronizedComponents.Add(newComponent.Identity);
                }
                else if (addedComponents.ContainsKey(newComponent.Identity))
                {
                    // The component already entered another group during this run, so that same
                    // instance is added here and the rebuilt copy is dropped.
                    group.AddComponent(addedComponents[newComponent.Identity]);
                }
                else
                {
                    // A component not seen before is added as is and recorded, so other groups
                    // that lack it get this instance too.
                    group.AddComponent(newComponent);
                    addedComponents.Add(newComponent.Identity, newComponent);
                }
            }

            // Anything still in oldComponentMap was not in the rebuilt group.
            RemoveMissingComponents(group, oldComponentMap);
        }

        /// <summary>
        /// Only entries that are GroupComponent are flagged missing and removed; entries of any
        /// other type stay in the group.
        /// </summary>
        private void RemoveMissingComponents(Group group, Dictionary<string, IGroupComponent> componentsMap)
        {
            foreach (var component in componentsMap.Values.OfType<GroupComponent>())
            {
                component.IsMissing = true;
                group.RemoveComponent(component);
            }
        }

        /// <summary>
        /// Overwrites the old component's library, vault and descriptive fields with the rebuilt
        /// values, keeping the old objects so references to them stay valid. Parameters are then
        /// reconciled by name: values are updated in place, new ones are added, and those absent
        /// from the rebuilt component are removed.
        /// </summary>
        private void SynchronizeComponentProperties(IGroupComponent oldGroupComponent, IGroupComponent newGroupComponent)
        {
            var component = (GroupComponent)oldGroupComponent;
            component.SourceLibraryName = newGroupComponent.SourceLibraryName;

            var oldComponent = component.Component;
            var newComponent = newGroupComponent.Component;

            oldComponent.Name = newComponent.Name;
            oldComponent.Designator = newComponent.Designator;
            oldComponent.Description = newComponent.Description;
            oldComponent.DesignItemId = newComponent.DesignItemId;
            oldComponent.VaultGuid = newComponent.VaultGuid;
            oldComponent.ItemGuid = newComponent.ItemGuid;
            oldComponent.RevisionGuid = newComponent.RevisionGuid;
            oldComponent.SymbolReference = newComponent.SymbolReference;
            oldComponent.SourceLibraryName = newComponent.SourceLibraryName;
            oldComponent.UseLibraryName = newComponent.UseLibraryName;
            oldComponent.DatabaseTableName = newComponent.DatabaseTableName;
            oldComponent.UseDBTableName = newComponent.UseDBTableName;
            oldComponent.FootprintName = newComponent.FootprintName;
            oldComponent.LibraryIdentifier = newComponent.LibraryIdentifier;
            oldComponent.IsManaged = newComponent.IsManaged;
            oldComponent.SourceDocumentName = newComponent.SourceDocumentName;

            // Starts with every old Parameter by name, using the indexer so a repeated name keeps
            // the last one. Each name found again is struck off, leaving only parameters to
            // remove.
            var oldComponentParametersMap = new Dictionary<string, Parameter>();
            foreach (var existingParameter in oldComponent.Parameters.OfType<Parameter>())
            {
                oldComponentParametersMap[existingParameter.Name] = existingParameter;
            }

            foreach (var parameter in newComponent.Parameters.OfType<Parameter>())
            {
                var oldParameter = (Parameter)oldComponent.GetParameterByName(parameter.Name);

                if (oldParameter != null)
                {
                    oldParameter.Value = parameter.Value;
                    // The key is the old parameter's own Name, so it matches the map key even if
                    // the lookup by name had matched a differently written name.
                    oldComponentParametersMap.Remove(oldParameter.Name);
                }
                else
                {
                    oldComponent.AddParameter(parameter);
                }
            }

            RemoveMissingParameters(oldComponent, oldComponentParametersMap);
        }

        private void RemoveMissingParameters(Component component, Dictionary<string, Parameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                component.RemoveParameter(parameter.Value);
            }
        }

        /// <summary>
        /// Returns the document's group type for the kind, or creates one with the localized name
        /// for that kind, adds it to the document and returns it. Kinds not listed get an Undefined
        /// type.
        /// </summary>
        private GroupType GetOrCreateGroupTypeByKind(VariantManagerDocument document, GroupKind groupKind)
        {
            var groupType = document.AvailableGroupTypes.FirstOrDefault(x => x.Kind == groupKind) as GroupType;
            if (groupType is null)
            {
                switch (groupKind)
                {
                    case GroupKind.Schematic:
                        groupType = new GroupType(GroupKind.Schematic, Resources.GroupsView_GroupKind_Schematic);
                        break;
                    case GroupKind.Sheet:
                        groupType = new GroupType(GroupKind.Sheet, Resources.GroupsView_GroupKind_Sheet);
                        break;
                    case GroupKind.ComponentClass:
                        groupType = new GroupType(GroupKind.ComponentClass, Resources.GroupsView_GroupKind_ComponentClass);
                        break;
                    default:
                        groupType = new GroupType(GroupKind.Undefined, Resources.GroupsView_GroupKind_Undefined);
                        break;
                }

                document.AvailableGroupTypes.Add(groupType);
                return groupType;
            }

            return groupType;
        }

        /// <summary>
        /// Picks the old-group lookup for a kind. Undefined and any other kind give null, which
        /// tells SynchronizeGroups to skip the group.
        /// </summary>
        private Dictionary<string, IGroup> GetProjectGroupMapByKind(GroupKind newGroupKind, Dictionary<string, IGroup> documentGroupMap, Dictionary<string, IGroup> symbolGroupMap, Dictionary<string, IGroup> classGroupMap)
        {
            switch (newGroupKind)
            {
                case GroupKind.Schematic:
                    return documentGroupMap;
                case GroupKind.Sheet:
                    return symbolGroupMap;
                case GroupKind.ComponentClass:
                    return classGroupMap;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Indexes every existing group by identity into the lookup for its kind. Schematic and
        /// component-class identities must be unique, since Add throws on a repeat. For sheets only
        /// the first group per identity is kept, because channels repeat it; groups of other kinds
        /// are not indexed.
        /// </summary>
        private void FillGroupMapsByType(IVariantManagerDocument document, Dictionary<string, IGroup> documentIdentityToGroupMap,
                                        Dictionary<string, IGroup> sheetSymbolToGroupMap, Dictionary<string, IGroup> componentClassToGroupMap)
        {
            foreach (var group in document.AvailableGroupTypes.SelectMany(x => x.Groups))
            {
                switch (group.Kind)
                {
                    case GroupKind.Schematic:
                        documentIdentityToGroupMap.Add(group.Identity, group);
                        break;
                    case GroupKind.Sheet:
                        if (!sheetSymbolToGroupMap.ContainsKey(group.Identity))
                        {
                            sheetSymbolToGroupMap.Add(group.Identity, group);
                        }

                        break;
                    case GroupKind.ComponentClass:
                        componentClassToGroupMap.Add(group.Identity, group);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds groups from the current design. For each schematic document that has
        /// components, it produces one group, with the DocumentID as identity and the file name
        /// without extension as name, followed by that document's sheet-symbol groups.
        /// Component-class groups from the flattened document come last. Documents without
        /// components yield neither their group nor their sheet-symbol groups.
        /// </summary>
        private IList<IGroup> GetProjectGroups(IDocument flattened, IEnumerable<IDocument> documents, IList<IComponent> allComponents, Dictionary<string, List<IComponent>> documentsIdToComponentsMap)
        {
            var groups = new List<IGroup>();

            foreach (var doc in documents)
            {
                if (documentsIdToComponentsMap.ContainsKey(doc.DM_DocumentID()))
                {
                    var name = Path.GetFileNameWithoutExtension(doc.DM_FileName());
                    var document = new Group(doc.DM_DocumentID(), name, GroupKind.Schematic);
                    foreach (var dxpComponent in documentsIdToComponentsMap[doc.DM_DocumentID()])
                    {
                        // Each group gets its own component model built by the repository from the
                        // design component and its owner document.
                        var component = VariantManagerRepository.GetComponentModel(dxpComponent.DM_LogicalOwnerDocument(), dxpComponent);
                        document.AddComponent(new GroupComponent(component));
                    }

                    groups.Add(document);
                    var sheetSymbolGroups = GetSheetSymbolGroups(doc, documentsIdToComponentsMap);
                    groups.AddRange(sheetSymbolGroups);
                }
            }

            var componentClassesGroups = GetComponentClassesGroups(flattened, allComponents);
            groups.AddRange(componentClassesGroups);

            return groups;
        }

        /// <summary>
        /// Creates one group per component class that has at least one member resolvable by
        /// physical designator; classes with none yield no group. The class name is used both as
        /// identity and as name. Because groupNameMap is case-sensitive, two classes with exactly
        /// the same name merge into one group.
        /// </summary>
        private IReadOnlyCollection<IGroup> GetComponentClassesGroups(IDocument sourceDoc, IList<IComponent> allComponents)
        {
            var groups = new List<IGroup>();
            var componentsMap = new Dictionary<string, IComponent>(StringComparer.OrdinalIgnoreCase);
            foreach (var component in allComponents)
            {
                // When designators repeat, the first component wins, as in LoadGroups.
                var designator = component.DM_PhysicalDesignator();
                if (!componentsMap.ContainsKey(designator))
                {
                    componentsMap.Add(designator, component);
                }
            }

            var groupNameMap = new Dictionary<string, Group>();
            var groupCount = sourceDoc.DM_ComponentClassCount();
            for (var i = 0; i < groupCount; i++)
            {
                var group = sourceDoc.DM_ComponentClasses(i);
                var groupName = group.DM_Name();

                var memberCount = group.DM_MemberCount();
                for (var j = 0; j < memberCount; j++)
                {
                    var memberName = group.DM_Members(j);
                    if (componentsMap.ContainsKey(memberName))
                    {
                        if (!groupNameMap.ContainsKey(groupName))
                        {
                            var newGroup = new Group(groupName, groupName, GroupKind.ComponentClass);
                            groupNameMap.Add(groupName, newGroup);
                            groups.Add(newGroup);
                        }

                        var variantManagerGroup = groupNameMap[groupName];
                        var dxpComponent = componentsMap[memberName];
                        var component = VariantManagerRepository.GetComponentModel(dxpComponent.DM_LogicalOwnerDocument(), dxpComponent);
                        variantManagerGroup.AddComponent(new GroupComponent(component));

                    }
                }

            }

            return groups;
        }

        /// <summary>
        /// Creates one Sheet group for every sheet symbol of the document, even one with no
        /// components. Its identity is the symbol's unique id and its name is the symbol's physical
        /// designator, and it gathers the components of all child sheets found in the document map.
        /// </summary>
        private IReadOnlyCollection<IGroup> GetSheetSymbolGroups(IDocument sourceDoc, Dictionary<string, List<IComponent>> documentsIdToComponentsMap)
        {
            var groups = new List<IGroup>();
            var sheetSymbolCount = sourceDoc.DM_SheetSymbolCount();
            for (var i = 0; i < sheetSymbolCount; i++)
            {
                var sheetSymbol = sourceDoc.DM_SheetSymbols(i);

                var group = new Group(sheetSymbol.DM_UniqueId(), sheetSymbol.DM_PhysicalDesignator(), GroupKind.Sheet);
                var childSheetsCount = sheetSymbol.DM_ChildSheetCount();
                for (var j = 0; j < childSheetsCount; j++)
                {
                    var childSheet = sheetSymbol.DM_ChildSheet(j);
                    if (documentsIdToComponentsMap.ContainsKey(childSheet.DM_DocumentID()))
                    {
                        foreach (var dxpComponent in documentsIdToComponentsMap[childSheet.DM_DocumentID()])
                        {
                            var component = VariantManagerRepository.GetComponentModel(dxpComponent.DM_LogicalOwnerDocument(), dxpComponent);
                            group.AddComponent(new GroupComponent(component));
                        }
                    }
                }

                groups.Add(group);
            }

            return groups;
        }
    }
}
