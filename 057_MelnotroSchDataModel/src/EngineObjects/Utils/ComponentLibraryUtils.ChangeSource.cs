/*
 * Retargets schematic components to a different library or vault source, either by rewriting their
 * source fields in place or by letting the user pick a replacement part and applying it to every
 * component. The two public entry points first settle on an action, taken from the caller or from
 * the source-changed dialog. They then dispatch to an Update or Select routine and report
 * SCA_Cancel when that routine returns false. Each per-component edit sits between
 * UpdatePart_PreProcess and UpdatePart_PostProcess in a try/finally, and CleanSourceInfo wipes old
 * links before new ones are written. PinFunctionsState snapshots pin functions before an update
 * from library and reapplies them afterwards.
 */
using Melnotro.Dxp.Classes;
using Melnotro.DotNetSupport;
using Melnotro.Edp.Classes.Vault;
using Melnotro.GenericComponents.Contracts.Filters;
using Melnotro.Sch.Base.EdpUtils;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using RT_ComponentSearch;
using RT_Library;
using RT_LibraryInterface;
using RT_SchDataModel;
using Rt_EDMS;
using Rt_Schematic;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
    public static partial class ComponentLibraryUtils
    {
        /// <summary>
        /// Buckets that GroupVaultComponents sorts components into; each bucket gets its own
        /// replacement picker in SelectComponentVaultData.
        /// </summary>
        private enum VaultComponentType
        {
            Generic,
            ContentVault,
            EnterpriseVault,
        }

        /// <summary>
        /// Returns the action actually carried out, or SCA_Cancel when the dialog was cancelled or
        /// the chosen routine returned false. The Update routines always return true, so only a
        /// selection path can fail here, for example SCA_SelectNew with an empty list.
        /// </summary>
        public static TSourceChangeAction ChangeComponentsToLibrary(IList<SchComponent> schComponents, string libraryName, string tableName, bool allowSelectNew, TSourceChangeAction changeAction = TSourceChangeAction.SCA_Undefined)
        {
            // Nulls become empty strings before they are compared and stored; an empty library
            // name later resolves to the eLI_Any identifier kind in GetLibraryIdentifier.
            libraryName = libraryName ?? string.Empty;
            tableName = tableName ?? string.Empty;

            // User has to choose what she wants us to do with selected components
            changeAction = ChooseChangeAction(changeAction, allowSelectNew);

            if (changeAction != TSourceChangeAction.SCA_Cancel)
            {
                bool okResult = false;
                switch (changeAction)
                {
                    // UpdateDataAndPos passes false for skipUpdateDesignItemId, so design item ids
                    // are cleared; UpdateData passes true and keeps them.
                    case TSourceChangeAction.SCA_UpdateDataAndPos:
                        okResult = UpdateComponentLibraryData(schComponents, libraryName, tableName, false);
                        break;

                    case TSourceChangeAction.SCA_UpdateData:
                        okResult = UpdateComponentLibraryData(schComponents, libraryName, tableName, true);
                        break;

                    case TSourceChangeAction.SCA_SelectNew:
                        // If user or programmatic error caused we're here with no components to select,
                        // display a message in scope of SelectComponentLibraryData method, so we didn't deceive the user.
                        okResult = SelectComponentLibraryData(schComponents, libraryName, tableName);
                        break;

                    // Any other action, including an unexpected dialog answer, leaves okResult
                    // false and is reported back as SCA_Cancel.
                    default:
                        break;
                }

                if (!okResult)
                {
                    // We have failed with our mission, so lets tell back respectively.
                    changeAction = TSourceChangeAction.SCA_Cancel;
                }
            }

            return changeAction;
        }

        /// <summary>
        /// Vault counterpart of ChangeComponentsToLibrary: the same action resolution and cancel
        /// reporting, but the target is a single vault GUID and there is no table name.
        /// </summary>
        public static TSourceChangeAction ChangeComponentsToVault(IList<SchComponent> schComponents, string vaultGuid, bool allowSelectNew, TSourceChangeAction changeAction = TSourceChangeAction.SCA_Undefined)
        {
            vaultGuid = vaultGuid ?? string.Empty;

            // User has to choose what she wants us to do with selected components
            changeAction = ChooseChangeAction(changeAction, allowSelectNew);

            if (changeAction != TSourceChangeAction.SCA_Cancel)
            {
                bool result = false;
                switch (changeAction)
                {
                    case TSourceChangeAction.SCA_UpdateDataAndPos:
                        result = UpdateComponentVaultData(schComponents, vaultGuid, false);
                        break;

                    case TSourceChangeAction.SCA_UpdateData:
                        result = UpdateComponentVaultData(schComponents, vaultGuid, true);
                        break;

                    case TSourceChangeAction.SCA_SelectNew:
                        // If user or programmatic error caused we're here with no components to select,
                        // display a message in scope of SelectComponentVaultData method, so we didn't deceive the user.
                        result = SelectComponentVaultData(schComponents, vaultGuid);
                        break;

                    default:
                        break;
                }

                if (!result)
                {
                    // We have failed with our mission, so lets tell back respectively.
                    changeAction = TSourceChangeAction.SCA_Cancel;
                }
            }

            return changeAction;
        }

        /// <summary>
        /// An explicit action skips the dialog; only SCA_Undefined shows it, and its answer,
        /// possibly SCA_Cancel, is used as is.
        /// </summary>
        private static TSourceChangeAction ChooseChangeAction(TSourceChangeAction preferredAction, bool allowSelectNew)
        {
            return preferredAction != TSourceChangeAction.SCA_Undefined
                ? preferredAction
                : SchDataModel.Instance.Helper.Component_RunComponentSourceChangedDialog(allowSelectNew);
        }

        /// <summary>
        /// Opens the component search picker seeded with the component's current source. Unmanaged
        /// components are identified by a full-path library identifier plus design item id; all
        /// others by vault, item and revision GUIDs. Returns false when no search service is
        /// available or when the search call returns false.
        /// </summary>
        public static bool ChooseComponentFromLibrary(SchComponent schComponent, out TComponentSearchResult componentSearchResult)
        {
            bool result = false;
            componentSearchResult = default(TComponentSearchResult);
            IComponentSearch componentSearchInterface = EDP.Utils.GetComponentSearch();
            if (componentSearchInterface != null)
            {
                string libraryPath, toaDatabase;

                // IsUnmanaged also fills libraryPath and toaDatabase, which feed the full-path
                // library identifier below.
                if (IsUnmanaged(schComponent, out libraryPath, out toaDatabase))
                {
                    LibraryComponentIdentifier libraryComponentIdentifier = new LibraryComponentIdentifier
                    {
                        LibraryIdentifier = RtLibraryExt.CalculateLibraryIdentifier(TLibIdentifierKind.eLI_FullPath, libraryPath, toaDatabase),
                        DesignItemID = schComponent.GetState_DesignItemId(),
                    };

                    result = componentSearchInterface.TrySelectLibraryComponentToReplace(libraryComponentIdentifier, out componentSearchResult);
                }
                else
                {
                    ManagedComponentIdentifier managedComponentIdentifier = new ManagedComponentIdentifier()
                    {
                        ItemGUID = schComponent.GetState_ItemGUID(),
                        RevisionGUID = schComponent.GetState_RevisionGUID(),
                        VaultGUID = schComponent.GetState_VaultGUID(),
                    };

                    result = componentSearchInterface.TrySelectComponentToReplace(managedComponentIdentifier, out componentSearchResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Seeds a generic component search with an empty keyword and filters built from the
        /// component's parameters and footprint.
        /// </summary>
        public static bool ChooseGenericComponentFromVault(SchComponent schComponent, out TComponentSearchResult componentSearchResult)
        {
            componentSearchResult = default(TComponentSearchResult);

            IComponentSearch componentSearchInterface = EDP.Utils.GetComponentSearch();
            if (componentSearchInterface == null)
            {
                return false;
            }

            TGenericComponentSearchInfo searchInfo = new TGenericComponentSearchInfo
            {
                Keyword = string.Empty,
            };
            ComponentLibraryUtils.FillGenericComponentSearchInfo(schComponent, ref searchInfo);

            return componentSearchInterface.TrySelectGenericComponentToReplace(searchInfo, out componentSearchResult);
        }

        /// <summary>
        /// Callers in this file pass empty item and revision GUIDs, so only the vault is identified
        /// to the picker.
        /// </summary>
        public static bool ChooseComponentFromEnterpriseVault(string vaultGuid, string itemGuid, string revisionGuid, out TComponentSearchResult componentSearchResult)
        {
            componentSearchResult = default(TComponentSearchResult);

            IComponentSearch componentSearchInterface = EDP.Utils.GetComponentSearch();
            if (componentSearchInterface == null)
            {
                return false;
            }

            ManagedComponentIdentifier componentIdentifier = new ManagedComponentIdentifier
            {
                VaultGUID = vaultGuid,
                ItemGUID = itemGuid,
                RevisionGUID = revisionGuid
            };

            return componentSearchInterface.TrySelectComponentToReplace(componentIdentifier, out componentSearchResult);
        }

        /// <summary>
        /// Links the component to a content-vault revision. The revision HRID serves as both design
        /// item id and lib reference, and the vault HRID becomes the source library name.
        /// UseLibraryName is switched on so that name takes effect.
        /// </summary>
        public static void SetContentVaultData(SchComponent schComponent, IEDMS_Vault vault, IULB_ItemRevision itemRevision)
        {
            schComponent.DataObject.SetVaultGUID(vault.GetVaultGUID());
            schComponent.DataObject.SetItemGUID(itemRevision.GetItemGUID());
            schComponent.DataObject.SetRevisionGUID(itemRevision.GetGUID());
            schComponent.DataObject.SetDesignItemId(itemRevision.GetHRID());
            schComponent.DataObject.SetLibReference(itemRevision.GetHRID());
            schComponent.DataObject.SetSourceLibraryName(vault.GetHRID());
            schComponent.DataObject.SetUseLibraryName(true);
        }

        /// <summary>
        /// Retargets in place without a picker, skipping components whose library identifier
        /// already matches the target. Always returns true, even when nothing needed changing.
        /// </summary>
        private static bool UpdateComponentLibraryData(IList<SchComponent> schComponents, string libraryName, string tableName, bool skipUpdateDesignItemId)
        {
            List<ISchDocument> documentsToRefresh = new List<ISchDocument>();

            foreach (SchComponent schComponent in schComponents)
            {
                if (ComponentNeedsLibraryUpdate(schComponent, libraryName, tableName))
                {
                    // The finally makes sure UpdatePart_PostProcess always pairs with PreProcess,
                    // and the owner document is still queued, if a setter throws.
                    try
                    {
                        schComponent.UpdatePart_PreProcess();
                        CleanSourceInfo(schComponent);
                        SetSourceInfo(schComponent, libraryName, tableName);
                        if (!skipUpdateDesignItemId)
                        {
                            schComponent.SetState_DesignItemId(string.Empty);
                        }
                    }
                    finally
                    {
                        schComponent.UpdatePart_PostProcess();
                        // One entry is added per updated component, so a document owning several
                        // updated components is notified several times.
                        documentsToRefresh.Add(schComponent.GetOwnerDocumentExt());
                    }
                }
            }

            // Refreshing after the loop means views redraw only once all components have been
            // edited.
            documentsToRefresh.ForEach(d => d.GetState_ViewNotifier().Notify_FullUpdate());

            return true;
        }

        /// <summary>
        /// Vault analogue of UpdateComponentLibraryData. It skips components whose VaultGUID
        /// already equals the target, compared case-insensitively, and always returns true.
        /// </summary>
        private static bool UpdateComponentVaultData(IList<SchComponent> schComponents, string vaultGuid, bool skipUpdateDesignItemId)
        {
            List<ISchDocument> documentsToRefresh = new List<ISchDocument>();

            foreach (SchComponent schComponent in schComponents)
            {
                if (ComponentNeedsVaultUpdate(schComponent, vaultGuid))
                {
                    try
                    {
                        schComponent.UpdatePart_PreProcess();
                        CleanSourceInfo(schComponent);
                        // CleanSourceInfo emptied the vault, item and revision GUIDs; only the
                        // vault GUID is set back, so item and revision stay empty.
                        schComponent.SetState_VaultGUID(vaultGuid);
                        if (!skipUpdateDesignItemId)
                        {
                            schComponent.SetState_DesignItemId(string.Empty);
                        }
                    }
                    finally
                    {
                        schComponent.UpdatePart_PostProcess();
                        documentsToRefresh.Add(schComponent.GetOwnerDocumentExt());
                    }
                }
            }

            documentsToRefresh.ForEach(d => d.GetState_ViewNotifier().Notify_FullUpdate());

            return true;
        }

        /// <summary>
        /// An empty list returns false, which the caller reports as SCA_Cancel. Otherwise the
        /// picker runs once, and its result is applied to every component not already on the target
        /// library.
        /// </summary>
        private static bool SelectComponentLibraryData(IList<SchComponent> schComponents, string libraryName, string tableName)
        {
            if (!schComponents.Any())
            {
                return false;
            }

            bool result = false;
            List<ISchDocument> documentsToRefresh = new List<ISchDocument>();
            // Use first component from the list to pick new component from source library
            SchComponent conponentForDlgUse = (SchComponent)schComponents[0].I_Replicate_ForgetOriginal();
            CleanSourceInfo(conponentForDlgUse);
            SetSourceInfo(conponentForDlgUse, libraryName, tableName);
            if (ComponentLibraryUtils.ChooseComponentFromLibrary(conponentForDlgUse, out TComponentSearchResult componentSearchResult))
            {
                result = true;
                // Passing IsManaged makes InvokeOperation show a progress indicator only for
                // managed results; the loop is timed either way.
                InvokeOperation(() =>
                {
                    foreach (SchComponent schComponent in schComponents)
                    {
                        // Components already on the target library are skipped even though a new
                        // part was picked.
                        if (ComponentNeedsLibraryUpdate(schComponent, libraryName, tableName))
                        {
                            try
                            {
                                schComponent.UpdatePart_PreProcess();
                                CleanSourceInfo(schComponent);
                                SetSourceInfo(schComponent, libraryName, tableName);
                                // The new source info is written before the import bracket opens,
                                // and the brackets close in reverse order:
                                // PostProcess_Import_FromUser runs before UpdatePart_PostProcess.
                                schComponent.PreProcess_Import_FromUser();
                                schComponent.ApplyChosenComponent(componentSearchResult);
                            }
                            finally
                            {
                                schComponent.PostProcess_Import_FromUser();
                                schComponent.UpdatePart_PostProcess();
                                documentsToRefresh.Add(schComponent.GetOwnerDocumentExt());
                            }
                        }
                    }
                }, componentSearchResult.IsManaged);
            }

            // If the picker was declined, the list is empty and this does nothing.
            documentsToRefresh.ForEach(d => d.GetState_ViewNotifier().Notify_FullUpdate());
            return result;
        }

        /// <summary>
        /// The returned value is the result of whichever group is enumerated last, so an earlier
        /// group's outcome is overwritten. An empty list yields no groups and returns false.
        /// </summary>
        private static bool SelectComponentVaultData(IList<SchComponent> schComponents, string vaultGuid)
        {
            bool result = false;
            foreach (KeyValuePair<VaultComponentType, IList<SchComponent>> pair in GroupVaultComponents(schComponents, vaultGuid))
            {
                switch (pair.Key)
                {
                    case VaultComponentType.Generic:
                        result = SelectComponentGenericData(pair.Value, vaultGuid);
                        break;

                    case VaultComponentType.ContentVault:
                        result = SelectComponentContentVaultData(pair.Value, vaultGuid);
                        break;

                    case VaultComponentType.EnterpriseVault:
                        result = SelectComponentEnterpriseVaultData(pair.Value, vaultGuid);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Generic components always go to Generic. Because the vault GUID is the same for all,
        /// every non-generic component lands in the same group. Example: two generic parts and one
        /// regular part with a content-vault GUID give Generic:[a,b] and ContentVault:[c].
        /// </summary>
        private static IReadOnlyDictionary<VaultComponentType, IList<SchComponent>> GroupVaultComponents(IList<SchComponent> schComponents, string vaultGuid)
        {
            var groups = new Dictionary<VaultComponentType, IList<SchComponent>>();
            foreach (SchComponent schComponent in schComponents)
            {
                VaultComponentType type = VaultComponentType.EnterpriseVault;
                if (schComponent.IsGenericComponent())
                    type = VaultComponentType.Generic;
                else if (VaultUtils.IsContentVault(vaultGuid))
                    type = VaultComponentType.ContentVault;

                // A group's list is created on its first member and then reused through the same
                // reference.
                if (!groups.TryGetValue(type, out IList<SchComponent> components))
                    groups.Add(type, components = new List<SchComponent>());

                components.Add(schComponent);
            }
            return groups;
        }

        /// <summary>
        /// Seeds the picker from the first generic component and applies the choice to every
        /// component in the group, with no already-matching check. It passes managed and generic as
        /// true, so progress is shown and the generic replacement feature is tracked.
        /// </summary>
        private static bool SelectComponentGenericData(IList<SchComponent> genericComponents, string vaultGuid)
        {
            if (!genericComponents.Any())
            {
                return false;
            }

            bool result = false;
            if (ChooseGenericComponentFromVault(genericComponents[0], out TComponentSearchResult componentSearchResult))
            {
                result = true;
                InvokeOperation(() =>
                {
                    foreach (SchComponent schComponent in genericComponents)
                    {
                        try
                        {
                            schComponent.UpdatePart_PreProcess();
                            schComponent.PreProcess_Import_FromUser();
                            CleanSourceInfo(schComponent);
                            schComponent.SetState_VaultGUID(vaultGuid);
                            // The generic template GUID is cleared before the chosen result is
                            // applied.
                            schComponent.SetState_GenericComponentTemplateGuid(string.Empty);
                            schComponent.ApplyChosenComponent(componentSearchResult);
                        }
                        finally
                        {
                            schComponent.PostProcess_Import_FromUser();
                            schComponent.UpdatePart_PostProcess();
                        }
                    }
                }, true, true);
            }

            return result;
        }

        /// <summary>
        /// The content-vault picker returns the vault manager, vault and item revision directly
        /// rather than a search result; SetContentVaultData writes them onto every component in the
        /// group.
        /// </summary>
        private static bool SelectComponentContentVaultData(IList<SchComponent> contentVaultComponents, string vaultGuid)
        {
            bool result = false;
            if (ChooseComponentFromContentVault(vaultGuid, string.Empty, string.Empty,
                out IEDMS_VaultManager vaultManager, out IEDMS_Vault vault, out IULB_ItemRevision itemRevision))
            {
                result = true;
                // Passes managed as true, so the progress indicator is shown and timing is
                // reported as Server.
                InvokeOperation(() =>
                {
                    using (ComWrapperExt<IEDMS_Vault> vaultWrapper = new ComWrapperExt<IEDMS_Vault>(vault, vaultManager, false))
                    using (ComWrapperExt<IULB_ItemRevision> itemRevisionWrapper = new ComWrapperExt<IULB_ItemRevision>(itemRevision, vault, false))
                    {
                        foreach (SchComponent schComponent in contentVaultComponents)
                        {
                            try
                            {
                                schComponent.UpdatePart_PreProcess();
                                schComponent.PreProcess_Import_FromUser();
                                CleanSourceInfo(schComponent);
                                SetContentVaultData(schComponent, vault, itemRevision);
                            }
                            finally
                            {
                                schComponent.PostProcess_Import_FromUser();
                                schComponent.UpdatePart_PostProcess();
                            }
                        }

                        // Wrappers will release objects when out of scope
                        return;
                    }
                }, true);
            }

            return result;
        }

        /// <summary>
        /// Enterprise-vault picker applied to the whole group. After CleanSourceInfo the vault GUID
        /// is restored before ApplyChosenComponent runs.
        /// </summary>
        private static bool SelectComponentEnterpriseVaultData(IList<SchComponent> enterpriseVaultComponents, string vaultGuid)
        {
            bool result = false;
            if (ChooseComponentFromEnterpriseVault(vaultGuid, string.Empty, string.Empty, out TComponentSearchResult componentSearchResult))
            {
                result = true;
                InvokeOperation(() =>
                {
                    foreach (SchComponent schComponent in enterpriseVaultComponents)
                    {
                        try
                        {
                            schComponent.UpdatePart_PreProcess();
                            schComponent.PreProcess_Import_FromUser();
                            CleanSourceInfo(schComponent);
                            schComponent.SetState_VaultGUID(vaultGuid);
                            schComponent.ApplyChosenComponent(componentSearchResult);
                        }
                        finally
                        {
                            schComponent.PostProcess_Import_FromUser();
                            schComponent.UpdatePart_PostProcess();
                        }
                    }
                }, true);
            }

            return result;
        }

        /// <summary>
        /// Builds AppliedFilters as pipe-separated name=value pairs. A "Component Type" parameter
        /// (case-insensitive) sets ComponentType and is left out of the filters. The PCBLIB
        /// footprint comes first as FootprintName1. Example: Component Type=Resistor, Value=10k and
        /// footprint R0603 give ComponentType "Resistor" and "FootprintName1=R0603|Value=10k", if
        /// Value maps to no filter name.
        /// </summary>
        private static void FillGenericComponentSearchInfo(SchComponent schComponent, ref TGenericComponentSearchInfo searchInfo)
        {
            IEnumerable<ISchParameter> parameters = schComponent.DataObject.GetObjects<ISchParameter>(TLookupDepth.OnlyThisLevel, TObjectId.eParameter);
            StringBuilder sb = new StringBuilder();

            var componentType = parameters.FirstOrDefault(p => string.Equals(p.GetState_Name(), "Component Type", StringComparison.InvariantCultureIgnoreCase));
            if (componentType != null)
                searchInfo.ComponentType = componentType.GetState_Text();

            var implementation = schComponent.DataObject.FindCurrentImplementationByModelType("PCBLIB");
            if (implementation != null)
            {
                var model = implementation.GetModelName();
                if (!string.IsNullOrEmpty(model))
                    sb.Append($"FootprintName1={model}".Replace("|", string.Empty));
            }

            foreach (var p in parameters)
            {
                if (p == componentType)
                    continue;

                // '=' is removed from names and values so each pair keeps exactly one name/value
                // split.
                string name = p.GetState_Name().Replace("=", string.Empty);
                name = GetParameterizedNameForParameter(name, searchInfo.ComponentType);

                string value = p.GetState_Text().Replace("=", string.Empty);

                // The separator is added only after existing content, which covers the case of no
                // footprint.
                if (sb.Length > 0)
                    sb.Append("|");

                sb.Append($"{name}={value}".Replace("|", string.Empty));
            }

            searchInfo.AppliedFilters = sb.ToString();
        }
        /// <summary>
        /// Maps a bare parameter name to the filter name defined for the component type, comparing
        /// with units stripped and case ignored. For example, a filter named "Capacitance (F)"
        /// matches parameter "capacitance" and is returned whole. With an empty type or no match,
        /// the input name comes back unchanged.
        /// </summary>
        private static string GetParameterizedNameForParameter(string parameterName, string componentType)
        {
            if (!string.IsNullOrEmpty(componentType))
            {
                GenericComponentParametersProvider parameterProvider = new GenericComponentParametersProvider();
                IGenericTypedFilter filter = parameterProvider[componentType].FirstOrDefault(p => string.Equals(StripParameterUnits(p.Name), parameterName, StringComparison.InvariantCultureIgnoreCase));
                if (filter != null)
                {
                    return filter.Name;
                }
            }

            return parameterName;
        }

        /// <summary>
        /// A component counts as unmanaged only when its item GUID is empty and the library
        /// interface finds library information for its identifier kind, identifier and design item
        /// id. When the interface is missing, both outs stay empty and the result is false.
        /// </summary>
        private static bool IsUnmanaged(SchComponent schComponent, out string libraryPath, out string dbTableName)
        {
            libraryPath = string.Empty;
            dbTableName = string.Empty;

            ILibraryInterface libraryInterface = EDP.Utils.GetLibraryInterface();
            if (libraryInterface == null)
            {
                return false;
            }

            return string.IsNullOrEmpty(schComponent.GetState_ItemGUID()) &&
                libraryInterface.FindLibraryInformation(
                    schComponent.GetState_LibIdentifierKind(),
                    schComponent.GetState_LibraryIdentifier(),
                    schComponent.GetState_DesignItemId(),
                    out libraryPath,
                    out dbTableName);
        }

        /// <summary>
        /// Computes the identifier the target library and table would produce and compares it
        /// case-insensitively with the component's current one; any difference means an update is
        /// needed.
        /// </summary>
        private static bool ComponentNeedsLibraryUpdate(SchComponent schComponent, string libraryName, string tableName)
        {
            return !string.Equals(RtLibraryExt.CalculateLibraryIdentifier(GetLibraryIdentifier(schComponent.GetState_UseLibraryName(), libraryName), libraryName, tableName),
                                  schComponent.GetState_LibraryIdentifier(),
                                  StringComparison.OrdinalIgnoreCase);
        }

        private static bool ComponentNeedsVaultUpdate(SchComponent schComponent, string vaultGuid)
        {
            return !string.Equals(vaultGuid, schComponent.GetState_VaultGUID(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// An empty table name turns off database table use but leaves DatabaseTableName untouched;
        /// every caller here runs CleanSourceInfo first, which already emptied it.
        /// </summary>
        private static void SetSourceInfo(SchComponent schComponent, string libraryName, string tableName)
        {
            schComponent.SetState_SourceLibraryName(libraryName);

            if (string.IsNullOrEmpty(tableName))
            {
                schComponent.SetState_UseDBTableName(false);
            }
            else
            {
                schComponent.SetState_DatabaseTableName(tableName);
                schComponent.SetState_UseDBTableName(true);
            }
        }

        /// <summary>
        /// Clears the library name, database table, component and symbol vault/item/revision GUIDs,
        /// and, on each implementation at this level, the model GUIDs, so no old managed link
        /// survives the retarget.
        /// </summary>
        private static void CleanSourceInfo(SchComponent schComponent)
        {
            schComponent.SetState_SourceLibraryName(string.Empty);
            schComponent.SetState_DatabaseTableName(string.Empty);
            schComponent.SetState_UseDBTableName(false);

            schComponent.SetState_VaultGUID(string.Empty);
            schComponent.SetState_ItemGUID(string.Empty);
            schComponent.SetState_RevisionGUID(string.Empty);

            schComponent.SetState_SymbolVaultGUID(string.Empty);
            schComponent.SetState_SymbolItemGUID(string.Empty);
            schComponent.SetState_SymbolRevisionGUID(string.Empty);

            var implementations = schComponent.DataObject.GetObjects<IImplementation>(TLookupDepth.OnlyThisLevel, TObjectId.eImplementation);
            foreach (IImplementation implementation in implementations)
            {
                implementation.LockDatabaseImplementation();

                implementation.SetState_ModelVaultGUID(string.Empty);
                implementation.SetState_ModelItemGUID(string.Empty);
                implementation.SetState_ModelRevisionGUID(string.Empty);
            }
        }

        /// <summary>
        /// Uses eLI_Any when the library name is not used, is empty, or is the "*" wildcard;
        /// otherwise the kind is derived from the name itself.
        /// </summary>
        private static TLibIdentifierKind GetLibraryIdentifier(bool useLibraryName, string libName)
        {
            return (!useLibraryName || string.IsNullOrEmpty(libName) || string.Equals(libName, "*")) ?
                TLibIdentifierKind.eLI_Any :
                libName.GetLibIdentifierKindFromIdentifier();
        }

        /// <summary>
        /// Shows a progress indicator only for managed or generic operations. It always times the
        /// action and reports the elapsed milliseconds under SCH.Component.Replace.Server or
        /// .Local. The finally ensures metrics are sent and progress is stopped even if the action
        /// throws.
        /// </summary>
        private static void InvokeOperation(Action action, bool managed, bool generic = false)
        {
            bool isLongOperation = managed || generic;
            if (isLongOperation)
            {
                IoCProvider.Resolve<IDotNetTools>().StartLoadingProgress("Replacing component", "Please wait...");
            }

            Stopwatch stopWatch = Stopwatch.StartNew();

            try
            {
                action();
            }
            finally
            {
                stopWatch.Stop();
                int elapsedTime = (int)stopWatch.ElapsedMilliseconds;

                var type = managed ? "Server" : "Local";
                PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue($"SCH.Component.Replace.{type}", elapsedTime);

                if (generic)
                {
                    AnalyticsMonitorUtils.AnalyticsTrackFeature("GenericComponent", "Action.Replacement.IPP");
                }

                if (isLongOperation)
                {
                    IoCProvider.Resolve<IDotNetTools>().StopLoadingProgress();
                }
            }
        }

        /// <summary>
        /// Removes a trailing parenthesised suffix: "Capacitance (F)" becomes "Capacitance". The
        /// first ')' must come after the first '(' and be the last character, so "A(b)(c)" and "A
        /// (b) c" are returned unchanged.
        /// </summary>
        internal static string StripParameterUnits(string name)
        {
            int openBracket = name.IndexOf('(');
            int closeBracket = name.IndexOf(')');
            if (openBracket > -1 && closeBracket > -1 && closeBracket > openBracket && closeBracket == name.Length - 1)
            {
                return name.Remove(openBracket).Trim();
            }

            return name;
        }
    }

    /// <summary>
    /// Snapshots selected and defined pin functions plus the hide-name flag per pin, then reapplies
    /// them to the matching pins after a library update.
    /// </summary>
    public class PinFunctionsState
    {
        private readonly Dictionary<PinInfo, PinFunctionsData> pinsFunctions = new Dictionary<PinInfo, PinFunctionsData>();

        public PinFunctionsState(SchComponent schComponent)
        {
            foreach (ISchPin pin in schComponent.DataObject.GetObjects<ISchPin>(TLookupDepth.OnlyThisLevel, TObjectId.ePin))
            {
                if (pin is SchPin schPin)
                {
                    SchDataPin schDataPin = schPin.DataObject;
                    var hidePinNameAsFunction = schDataPin.GetHidePinNameAsFunction();
                    var selectedPinFunctions = schDataPin.GetSelectedFunctions();
                    var definedFunctions = schDataPin.GetDefinedFunctions();
                    if (selectedPinFunctions.GetFunctionCount() > 0 || definedFunctions.GetFunctionCount() > 0)
                    {
                        // Only pins with at least one selected or defined function are recorded; a
                        // later pin with an equal key overwrites an earlier one.
                        pinsFunctions[new PinInfo(schDataPin)] = new PinFunctionsData(hidePinNameAsFunction, selectedPinFunctions, definedFunctions);
                    }
                }
            }
        }

        /// <summary>
        /// Defined functions are restored only when the updated pin has none. Selected functions
        /// are re-added only if they exist in the resulting defined set. Example: saved selection
        /// {A,B} with library-defined {A,C} leaves {A} selected.
        /// </summary>
        public void RestoreStateAfterUpdateFromLibrary(SchComponent schComponent)
        {
            schComponent.GetState_AlternatePinFunctionHover().ClearHoverCache();
            foreach (ISchPin pin in schComponent.DataObject.GetObjects<ISchPin>(TLookupDepth.OnlyThisLevel, TObjectId.ePin))
            {
                if (pin is SchPin schPin && pinsFunctions.TryGetValue(new PinInfo(schPin.DataObject), out PinFunctionsData data))
                {
                    schPin.SetState_HidePinNameAsFunction(data.HidePinNameAsFunction);
                    ISchDataPinFunctions definedFunctions = schPin.DataObject.GetDefinedFunctions();
                    if (definedFunctions.GetFunctionCount() == 0)
                    {
                        definedFunctions.CopyFrom(data.DefinedPinFunctions);
                    }

                    schPin.ClearSelectedFunctions();
                    // Function indexes run from 1 to the count inclusive.
                    for (int i = 1; i <= data.SelectedPinFunctions.GetFunctionCount(); ++i)
                    {
                        string function = data.SelectedPinFunctions.GetFunction(i);
                        if (definedFunctions.Contains(function))
                        {
                            schPin.AddSelectedFunction(function);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pins are matched by name, designator, owner part display mode and owner part id; null
        /// name and designator become empty so equality and hashing work on them.
        /// </summary>
        private struct PinInfo : IEquatable<PinInfo>
        {
            private readonly string pinName;
            private readonly string pinDesignator;
            private readonly int displayMode;
            private readonly int partId;

            public PinInfo(ISchDataPin schDataPin)
            {
                pinName = schDataPin.GetName() ?? string.Empty;
                pinDesignator = schDataPin.GetDesignator() ?? string.Empty;
                displayMode = schDataPin.GetOwnerPartDisplayMode();
                partId = schDataPin.GetOwnerPartId();
            }

            public bool Equals(PinInfo other)
            {
                return pinName == other.pinName && pinDesignator == other.pinDesignator && displayMode == other.displayMode && partId == other.partId;
            }

            public override bool Equals(object obj)
            {
                return obj is PinInfo other && Equals(other);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Combines fields with the 397 multiplier; unchecked lets the arithmetic wrap
                    // on overflow instead of throwing.
                    var hashCode = pinName.GetHashCode();
                    hashCode = (hashCode * 397) ^ pinDesignator.GetHashCode();
                    hashCode = (hashCode * 397) ^ displayMode;
                    hashCode = (hashCode * 397) ^ partId;
                    return hashCode;
                }
            }
        }

        /// <summary>
        /// Keeps the functions in new SchDataPinFunctions objects filled with CopyFrom, not in the
        /// pin's own objects.
        /// </summary>
        private struct PinFunctionsData
        {
            public PinFunctionsData(bool hidePinNameAsFunction, ISchDataPinFunctions selectedFunctions, ISchDataPinFunctions definedFunctions)
            {
                HidePinNameAsFunction = hidePinNameAsFunction;
                SelectedPinFunctions = new SchDataPinFunctions();
                SelectedPinFunctions.CopyFrom(selectedFunctions);
                DefinedPinFunctions = new SchDataPinFunctions();
                DefinedPinFunctions.CopyFrom(definedFunctions);
            }

            public bool HidePinNameAsFunction { get; }
            public ISchDataPinFunctions SelectedPinFunctions { get; }
            public ISchDataPinFunctions DefinedPinFunctions { get; }
        }
    }
}
