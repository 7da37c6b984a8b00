/*
 * Caches components read from the project's variant library file. The whole library is loaded at
 * construction and reloaded lazily: VariantLibraryChanged only sets a flag, and the next
 * LoadVariantLibraryIfRequired reads the file again and empties the per-key component cache.
 * GetComponentFromVariantLibrary first looks for one component by key, either in that cache or by
 * importing it straight from the file. If that fails, it scans every component of the loaded
 * library.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Project = Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Utils;

namespace Melnotro.Sch.Core.Model
{
    public class VariantLibraryCache
    {
        private readonly string variantLibraryPath;

        private ISchDataLibrary variantLibrary;
        private bool needsReload;
        private readonly Dictionary<string, PartDefinition> variantLibraryComponents = new Dictionary<string, PartDefinition>(StringComparer.OrdinalIgnoreCase);


        public VariantLibraryCache(string projectPath)
        {
            // Plain concatenation with no separator added between the two parts.
            variantLibraryPath = projectPath + "Variants";

            LoadVariantLibrary();
        }

        public void LoadVariantLibraryIfRequired()
        {
            if (needsReload)
            {
                // The flag is cleared before loading, so a VariantLibraryChanged call that arrives
                // during the reload is kept for the next call.
                needsReload = false;
                LoadVariantLibrary();
            }
        }

        /// <summary>
        /// A missing file clears the library, while a failed read keeps the previously loaded one;
        /// the component cache is emptied in every case.
        /// </summary>
        private void LoadVariantLibrary()
        {
            if (File.Exists(variantLibraryPath))
            {
                if (SchDataModelAccess.ReadSchLib(variantLibraryPath, out var lib, RT_SchDataModel.TSerializerType.eALBinary, RT_SchDataModel.TFileFormatVersion.fvAD15))
                {
                    variantLibrary = lib;
                }
            }
            else
            {
                variantLibrary = null;
            }

            variantLibraryComponents.Clear();
        }

        public void VariantLibraryChanged()
        {
            needsReload = true;
        }

        public bool GetComponentFromVariantLibrary(Project.AlternateLibraryLink altLibraryLink, out PartDefinition partDefinition)
        {
            var found = false;
            partDefinition = null;
            if (File.Exists(variantLibraryPath))
            {
                // Database-library links are keyed by symbol reference and checked by design item
                // id. Other links are keyed by design item id and checked by comparing the source
                // library name with the link's library identifier.
                if (FileExtensionsHelper.IsDbLibraryFile(altLibraryLink.SourceLibraryName))
                {
                    var key = altLibraryLink.SymbolReference;
                    // A cached entry that fails the check is not used. The component is imported
                    // again and cached only if it passes, which replaces the entry under that key.
                    if (variantLibraryComponents.TryGetValue(key, out partDefinition)
                        && partDefinition.SchData.GetDesignItemId().Equals(altLibraryLink.DesignItemId, StringComparison.OrdinalIgnoreCase))
                    {
                        found = true;
                    }
                    else if (SchDataModelAccess.ImportComponent(variantLibraryPath, key, out partDefinition))
                    {
                        if (partDefinition.SchData.GetDesignItemId().Equals(altLibraryLink.DesignItemId, StringComparison.OrdinalIgnoreCase))
                        {
                            variantLibraryComponents[key] = partDefinition;

                            found = true;
                        }
                    }
                }
                else
                {
                    var key = altLibraryLink.DesignItemId;
                    if (variantLibraryComponents.TryGetValue(key, out partDefinition)
                        && partDefinition.SchData.GetSourceLibraryName().Equals(altLibraryLink.LibraryIdentifier, StringComparison.OrdinalIgnoreCase))
                    {
                        found = true;
                    }
                    else if (SchDataModelAccess.ImportComponent(variantLibraryPath, key, out partDefinition))
                    {
                        if (partDefinition.SchData.GetSourceLibraryName().Equals(altLibraryLink.LibraryIdentifier, StringComparison.OrdinalIgnoreCase))
                        {
                            variantLibraryComponents[key] = partDefinition;

                            found = true;
                        }
                    }
                }
            }

            // Runs whenever the keyed lookup found nothing, including when the file no longer
            // exists, and scans the library as read at the last load.
            if (!found && variantLibrary != null)
            {
                var componentsList = variantLibrary.GetComponentList();
                var components = Layer1Utils.GetObjects<ISchDataComponent>(componentsList.Count(), i => componentsList.Get(i));

                foreach (ISchDataComponent component in components)
                {
                    bool isFound;
                    // Vault-linked references must match all three GUIDs. Other references must
                    // match design item id, source library name and database table name, each
                    // compared ignoring case.
                    if (altLibraryLink.IsLinkedToVault())
                    {
                        isFound = altLibraryLink.VaultGuid.Equals(component.GetVaultGUID(), StringComparison.OrdinalIgnoreCase)
                                    && altLibraryLink.ItemGuid.Equals(component.GetItemGUID(), StringComparison.OrdinalIgnoreCase)
                                    && altLibraryLink.RevisionGuid.Equals(component.GetRevisionGUID(), StringComparison.OrdinalIgnoreCase);
                    }
                    else
                    {
                        isFound = altLibraryLink.DesignItemId.Equals(component.GetDesignItemId(), StringComparison.OrdinalIgnoreCase)
                                    && altLibraryLink.SourceLibraryName.Equals(component.GetSourceLibraryName(), StringComparison.OrdinalIgnoreCase)
                                    && altLibraryLink.DatabaseTableName.Equals(component.GetDatabaseTableName(), StringComparison.OrdinalIgnoreCase);
                    }

                    if (isFound)
                    {
                        // The first match is built into a new PartDefinition on every call and is
                        // not added to the cache.
                        partDefinition = ModelBuilder.BuildPartDefinition(component, false);
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }
    }
}
