/*
 * Builds and edits an in-memory variant model for a schematic design project and produces the
 * outputs that depend on it. The model holds components, groups, options, variants and parameters.
 * Initialize stores the workspace project, and the later calls read it to load project parameters
 * and components from the flattened design. They also derive groups from schematic sheets, sheet
 * symbols and component classes, and pass the model to the injected exporter and importer.
 * Component models are cached in the document by unique id and source file, so groups and the
 * component list share one Component per key. Replacement parts come from the component search
 * service and are checked for pin compatibility. Reports go to the general report factory, the
 * quick report generator or a tab-separated text file.
 */
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;
using Melnotro.VariantManager.Contracts.Arguments;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.DataModel.Primitives;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Loading;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Reporting;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.DataModel;
using Melnotro.VariantManager.DataModel.Objects;
using Melnotro.VariantManager.UI.Properties;
using Autofac;
using RT_ComponentSearch;
using RT_Library;
using RT_LibraryInterface;
using RT_Workspace;
using Rt_EDMS;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using IComponent = RT_Workspace.IComponent;
using IWorkspaceParameter = RT_Workspace.IParameter;
using IModelComponent = Melnotro.VariantManager.Contracts.DataModel.Objects.IComponent;
using IParameter = Melnotro.VariantManager.Contracts.DataModel.Objects.IParameter;

namespace Melnotro.VariantManager.Repositories
{
    /// <summary>
    /// Holds per-repository state in two fields: the project set by Initialize, which most methods
    /// read without a null check, and the drawing style option, which is handed back into each
    /// ShowDrawingStyles call.
    /// </summary>
    internal class VariantManagerRepository : IVariantManagerRepository
    {
        #region Static members

        /// <summary>
        /// Case-insensitive set of parameter names; with the OrdinalIgnoreCase comparer, "author"
        /// and "Author" hit the same entry.
        /// </summary>
        public static readonly HashSet<string> SystemParameters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "User defined",
            "CurrentTime",
            "CurrentDate",
            "Time",
            "Date",
            "DocumentFullPathAndName",
            "DocumentName",
            "ModifiedDate",
            "ApprovedBy",
            "CheckedBy",
            "Author",
            "CompanyName",
            "DrawnBy",
            "Engineer",
            "Organization",
            "Address1",
            "Address2",
            "Address3",
            "Address4",
            "Title",
            "DocumentNumber",
            "Revision",
            "SheetNumber",
            "SheetTotal",
            "Rule",
            "ImagePath",
            "ConfigurationParameters",
            "ConfiguratorName",
            "VersionControl_RevNumber",
            "IsUserConfigurable",
            "ProjectName",
            "Application_BuildNumber",
            "VersionControl_ProjFolderRevNumber",
            "SPICEModelCache"
        };

        /// <summary>
        /// System parameters that may still be varied; CanParameterBeVaried and LoadPartParameters
        /// mark a system parameter as variable only when its name is in this set, ignoring case.
        /// </summary>
        public static readonly HashSet<string> VariedSystemParameters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Description",
            "Comment",
            "Footprint"
        };

        /// <summary>
        /// GetParameterType maps only names in this set to SchEntityName, so "footprint" in any
        /// case becomes a choice among model names while every other name stays a plain string.
        /// </summary>
        private static readonly HashSet<string> VariedEntitySystemParameters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Footprint",
        };

        /// <summary>
        /// Two pins match when position, orientation and electrical type are equal; pin names and
        /// numbers play no part, so swapped pin names at the same spots still match.
        /// </summary>
        private static bool SchComponentPinComparer(ISch_Pin pin1, ISch_Pin pin2)
        {
            // Coordinates must be exactly equal, so a pin shifted by a single unit on either axis
            // makes the pair different.
            return pin1.GetState_Location().X == pin2.GetState_Location().X
                   && pin1.GetState_Location().Y == pin2.GetState_Location().Y
                   && pin1.GetState_Orientation() == pin2.GetState_Orientation()
                   && pin1.GetState_Electrical() == pin2.GetState_Electrical();
        }

        /// <summary>
        /// Lazily yields the component's own pins. Because this is an iterator method, the
        /// schematic iterator is created only when enumeration starts, and the finally block
        /// destroys it when enumeration ends or the enumerator is disposed.
        /// </summary>
        private static IEnumerable<ISch_Pin> GetPins(ISch_Component component)
        {
            var iter = component.SchIterator_Create();
            try
            {
                // The pin filter plus first-level depth limits the walk to pins directly under the
                // component.
                var filterSet = new TObjectSet(TObjectId.ePin);
                iter.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                iter.AddFilter_ObjectSet(ref filterSet);
                var parameter = iter.FirstSchObject() as ISch_Pin;
                while (parameter != null)
                {
                    yield return parameter;
                    parameter = iter.NextSchObject() as ISch_Pin;
                }
            }
            finally
            {
                component.SchIterator_Destroy(ref iter);
            }
        }

        /// <summary>
        /// Returns true for any non-system parameter and for the system ones named in
        /// VariedSystemParameters; for example, a system "Comment" can vary while a system "Title"
        /// cannot.
        /// </summary>
        private static bool CanParameterBeVaried(IWorkspaceParameter parameter)
        {
            // A null name becomes empty so the set lookup gets a string; an empty name is not in
            // the set, so such a system parameter cannot be varied.
            String parameterName = parameter.DM_Name() ?? String.Empty;
            return !parameter.DM_IsSystemParameter() || VariedSystemParameters.Contains(parameterName);
        }

        #endregion static members

        #region Constants

        /// <summary>
        /// Preselected file name in the save dialog of SaveToTxt; the dialog's filter supplies the
        /// .txt type.
        /// </summary>
        private const string DefaultTxtFileName = "Variants";
        /// <summary>
        /// Column separator for the report rows, headers and style lists; the builders also trim
        /// its first character from both ends of the finished string.
        /// </summary>
        private const string ParametersDelimiter = "|";
        /// <summary>
        /// A single space used for missing values so that each report cell still has text between
        /// delimiters.
        /// </summary>
        private const string EmptyParameterValue = " ";

        /// <summary>
        /// Style strings for report rows; the style builders repeat them once per column, separated
        /// by the delimiter, so that each column gets its own entry.
        /// </summary>
        private const string DefaultComponentStyleFormat = @"background-color : #808080; color : #FFFFFF; font-weight : bolder;";
        private const string DefaultParameterStyleFormat = "background-color : #FFFFFF";
        private const string DefaultParameterStyleFormat2 = "background-color : #F3F3E3";

        /// <summary>
        /// Count of fixed leading report columns (designator, document, parameter name) before the
        /// one column per variant.
        /// </summary>
        private const int DefaultColumnsCount = 3;
        #endregion constants

        #region Private static members

        /// <summary>
        /// Walks the document's components by index and keeps those that are not inferred objects,
        /// returning a new list on each call; an empty document gives an empty list.
        /// </summary>
        public static IList<IComponent> GetComponentsFromDocument(IDocument document)
        {
            List<IComponent> result = new List<IComponent>();
            int docComponentCount = document.DM_ComponentCount();
            for (int componentIndex = 0; componentIndex < docComponentCount; componentIndex++)
            {
                IComponent component = document.DM_Components(componentIndex);
                if (!component.DM_IsInferredObject())
                {
                    result.Add(component);
                }
            }
            return result;
        }

        /// <summary>
        /// Maps an id that starts with "$$$\" to one starting with a plain backslash, e.g.
        /// "$$$\ABC" becomes "\ABC"; other ids come back unchanged.
        /// </summary>
        private static string TrimUniqueIdIfRequired(string identity)
        {
            const string searchToken = @"$$$\";
            if (!identity.StartsWith(searchToken))
            {
                return identity;
            }
            // Replace acts on every occurrence of the token in the id, not only on the leading
            // one.
            return identity.Replace(searchToken, "\\");
        }

        /// <summary>
        /// Adds each listed component to the group through the shared document cache; schDocument
        /// is used as the source document for every one of them.
        /// </summary>
        public static void AddComponentsToGroup(
            VariantManagerDocument documentInternal,
            IList<IComponent> documentComponents,
            Group newGroup,
            IDocument schDocument)
        {
            foreach (IComponent component in documentComponents)
            {
                AddComponentToGroupImpl(documentInternal, newGroup, component, schDocument);
            }
        }

        private static void AddComponentToGroupImpl(
            VariantManagerDocument documentInternal,
            Group newGroup,
            IComponent component,
        IDocument document)
        {
            // The GroupComponent wraps the cached model from AddComponentToDocumentImpl, so one
            // Component instance can sit in several groups and in the document's component list.
            GroupComponent groupComponent = new GroupComponent(AddComponentToDocumentImpl(documentInternal, component, document));
            newGroup.AddComponent(groupComponent);
        }

        /// <summary>
        /// Returns the cached Component for the component's trimmed unique id and source file,
        /// creating and caching it via GetComponentModel on the first request. Later calls with the
        /// same pair get the same instance, so edits made through one group show up in every other
        /// place that uses it.
        /// </summary>
        public static Component AddComponentToDocumentImpl(
            VariantManagerDocument document,
            IComponent component,
            IDocument sourceDoc)
        {
            string sourceDocName = sourceDoc.DM_FileName();
            string uniqueId = TrimUniqueIdIfRequired(component.DM_UniqueId());
            // Pairing the id with the file name keeps identical unique ids from different sheets
            // as separate entries.
            Tuple<string, string> dictionaryKey = new Tuple<string, string>(uniqueId, sourceDocName);

            Component newComponent;
            if (document.AvailableComponents.ContainsKey(dictionaryKey))
            {
                // The cache value is stored as the interface type, so it is cast back to the
                // concrete Component this method returns.
                newComponent = (Component)document.AvailableComponents[dictionaryKey];
            }
            else
            {
                // Only a cache miss reads the workspace component, so the parameters and library
                // data are captured once, at first use.
                newComponent = GetComponentModel(sourceDoc, component);
                document.AvailableComponents.Add(dictionaryKey, newComponent);

                Tuple<string, string> dictionaryKeyWithoutDoc = new Tuple<string, string>(uniqueId, sourceDocName);
                if (!document.AvailableComponents.ContainsKey(dictionaryKeyWithoutDoc))
                {
                    document.AvailableComponents.Add(dictionaryKeyWithoutDoc, newComponent);
                }
            }

            return newComponent;
        }

        /// <summary>
        /// Copies identity, designators, paths and library link data from a workspace component
        /// into a new Component, then adds one Parameter for each workspace parameter. A component
        /// implementing neither library interface keeps only the basic fields and parameters.
        /// </summary>
        public static Component GetComponentModel(IDocument sourceDoc, IComponent component)
        {
            var sourceDocName = sourceDoc.DM_FileName();
            var uniqueId = TrimUniqueIdIfRequired(component.DM_UniqueId());
            var designator = component.DM_PhysicalDesignator();
            var name = component.DM_Comment();

            Component newComponent = new Component(uniqueId, name, designator);
            newComponent.Description = component.DM_Description();
            newComponent.SourceDocumentName = sourceDocName;
            newComponent.UniqueIdPath = component.DM_UniqueIdPath();
            newComponent.LogicalDesignator = component.DM_LogicalDesignator();
            newComponent.PhysicalPath = component.DM_PhysicalPath();


            // Library-linked components are tested first, so an object implementing both
            // interfaces takes this branch.
            if (component is IComponentLibraryLink cp)
            {
                newComponent.DesignItemId = cp.DM_DesignItemID();
                newComponent.VaultGuid = cp.DM_VaultGUID();
                newComponent.ItemGuid = cp.DM_ItemGUID();
                newComponent.FootprintName = cp.DM_Footprint();
                newComponent.RevisionGuid = cp.DM_RevisionGUID();
                newComponent.SymbolReference = cp.DM_SymbolReference();
                newComponent.LibraryIdentifier = cp.DM_LibraryIdentifier();
                // Here the managed flag is what the component reports about its vault link, while
                // the IPartProperties branch infers it from a non-empty vault GUID.
                newComponent.IsManaged = cp.DM_IsLinkedToVault();
                newComponent.SourceLibraryName = cp.DM_SourceLibraryName();
                // Each Use flag is true exactly when its name is non-empty; an empty database
                // table name, for instance, gives UseDBTableName false.
                newComponent.UseLibraryName = !string.IsNullOrEmpty(newComponent.SourceLibraryName);
                newComponent.DatabaseTableName = cp.DM_DatabaseTableName();
                newComponent.UseDBTableName = !string.IsNullOrEmpty(newComponent.DatabaseTableName);
                newComponent.SourceDocumentName = sourceDoc.DM_FileName();

            }
            else if (component is IPartProperties pp)
            {
                // In this branch the footprint, source library and table name come from the
                // workspace component, and the other link data comes from the part properties.
                newComponent.DesignItemId = pp.DM_DesignItemID();
                newComponent.VaultGuid = pp.DM_VaultGUID();
                newComponent.ItemGuid = pp.DM_ItemGUID();
                newComponent.FootprintName = component.DM_Footprint();
                newComponent.RevisionGuid = pp.DM_RevisionGUID();
                newComponent.SymbolReference = pp.DM_SymbolReference();
                newComponent.LibraryIdentifier = pp.DM_LibraryIdentifier();
                newComponent.IsManaged = !string.IsNullOrEmpty(newComponent.VaultGuid);
                newComponent.SourceLibraryName = component.DM_SourceLibraryName();
                newComponent.UseLibraryName = !string.IsNullOrEmpty(newComponent.SourceLibraryName);
                newComponent.DatabaseTableName = component.DM_DatabaseTableName();
                newComponent.UseDBTableName = !string.IsNullOrEmpty(newComponent.DatabaseTableName);
                newComponent.SourceDocumentName = sourceDoc.DM_FileName();
            }


            // Parameters are copied in workspace index order, keeping the system flag and whether
            // the parameter may be varied.
            int parametersCount = component.DM_ParameterCount();
            for (int index = 0; index < parametersCount; index++)
            {
                IWorkspaceParameter parameter = component.DM_Parameters(index);
                // The type is chosen from the name, so a Footprint parameter becomes
                // SchEntityName, and its choices are later filled by GetParameterEntities.
                Parameter parameterModel = new Parameter(parameter.DM_Name(), parameter.DM_Value(), GetParameterType(parameter.DM_Name()));
                parameterModel.IsSystemParameter = parameter.DM_IsSystemParameter();
                parameterModel.CanBeVaried = CanParameterBeVaried(parameter);
                newComponent.AddParameter(parameterModel);
            }

            return newComponent;
        }

        /// <summary>
        /// Case-insensitive name check: "Footprint" or "FOOTPRINT" gives SchEntityName, while
        /// "Value" or any other name gives SimpleString.
        /// </summary>
        public static VariantParameterType GetParameterType(string parameterName)
        {
            if (!VariedEntitySystemParameters.Contains(parameterName))
            {
                return VariantParameterType.SimpleString;
            }
            return VariantParameterType.SchEntityName;
        }
        #endregion Private static methods

        #region Private properties

        /// <summary>
        /// Reads the global schematic server on each access; callers use ?. on it, so a missing
        /// server turns every load into null.
        /// </summary>
        private ISch_ServerInterface SchServer => SCH.GlobalVars.SchServer;

        #endregion private properties

        /// <summary>
        /// Injected collaborators; SaveToProject, ImportFromProject and UpdateState pass them the
        /// document together with the stored project.
        /// </summary>
        private readonly IVariantsExporter exporter;
        private readonly IVariantsImporter importer;
        /// <summary>
        /// Set only by Initialize; it stays null until then, or when Initialize receives something
        /// that is not an IProject.
        /// </summary>
        private IProject project;
        /// <summary>
        /// Drawing style option returned by the last styles dialog and passed back into the next
        /// one.
        /// </summary>
        private IVariantOption option;

        public VariantManagerRepository(IVariantsExporter exporter, IVariantsImporter importer)
        {
            this.exporter = exporter;
            this.importer = importer;
        }

        #region Implementation of IVariantManagerRepository

        /// <summary>
        /// The `as` cast stores null for any object that is not an IProject, after which
        /// GetGroupTypes returns no types and ShowDrawingStyles leaves the option null.
        /// </summary>
        public void Initialize(object sourceProject)
        {
            this.Initialize(sourceProject as IProject);
        }

        /// <summary>
        /// Returns the shared static alternate part instance, not a new part.
        /// </summary>
        public IVariantPart AlternateVariantPart => VariantPart.AlternatePart;

        private void Initialize(IProject sourceProject)
        {
            this.project = sourceProject;
        }

        /// <summary>
        /// Delegates to the exporter with the project captured by Initialize.
        /// </summary>
        public void SaveToProject(IVariantManagerDocument document)
        {
            this.exporter.ExportToProject(document, this.project);
        }

        /// <summary>
        /// Delegates to the importer with the stored project; the boolean argument is fixed at
        /// false here.
        /// </summary>
        public IGroupSelectedOptionMap ImportFromProject(IVariantManagerDocument document)
        {
            return this.importer.ImportFromProject(document, this.project, false);
        }

        /// <summary>
        /// Returns the footprint model names a parameter can take, caching them on the parameter.
        /// The component is loaded from its library by identifier and design item id, and the model
        /// names of its PCBLIB implementations are collected. A second call returns the cached set
        /// without touching the library.
        /// </summary>
        public HashSet<string> GetParameterEntities(IModelComponent component, IParameter parameter)
        {
            if(parameter.AvailableEntityValues != null)
            {
                return parameter.AvailableEntityValues;
            }

            // With no schematic server the ?. chain yields null, which the next check treats like
            // a failed load.
            ISch_Component schComponent = SchServer?.LoadComponent(
                TLibIdentifierKind.eLibIdentifierKindAny,
            component.LibraryIdentifier, component.DesignItemId);

            // We can't load the component complete
            if (schComponent == null)
            {
                // The empty result is not stored on the parameter, so a later call tries the load
                // again.
                return new HashSet<string>();
            }

            // The cache is written through the concrete Parameter, so the argument must be a
            // Parameter instance or the cast throws.
            Parameter parameterModel = (Parameter)parameter;
            IEnumerable<ISch_Implementation> implementations = GetAllImplementations(schComponent);
            // The set ignores case, so model names that differ only in case end up as one entry.
            parameterModel.AvailableEntityValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (ISch_Implementation implementation in implementations)
            {
                if (!parameterModel.AvailableEntityValues.Contains(implementation.GetState_ModelName()))
                {
                    parameterModel.AvailableEntityValues.Add(implementation.GetState_ModelName());
                }
            }
            return parameter.AvailableEntityValues;
        }

        /// <summary>
        /// Builds a Fitted part that mirrors the component's current library data and maps it to
        /// the given variant, replacing any earlier mapping for that variant. The part reuses the
        /// component's identity and name, so it describes the same part as it stands in the design.
        /// </summary>
        public IVariantPart CreateAlternateFittedPart(IVariantComponent component, IVariant variant)
        {
            VariantPart newPart = new VariantPart(component.Identity, VariationKind.Fitted);
            newPart.Name = component.Name;
            newPart.DatabaseTableName = component.Component.DatabaseTableName;
            newPart.Description = component.Component.Description;
            newPart.DesignItemId = component.Component.DesignItemId;
            newPart.Designator = component.Component.Designator;
            newPart.FootprintName = component.Component.FootprintName;
            newPart.IsManaged = component.Component.IsManaged;
            newPart.ItemGuid = component.Component.ItemGuid;
            newPart.LibraryIdentifier = component.Component.LibraryIdentifier;
            newPart.RevisionGuid = component.Component.RevisionGuid;
            newPart.SourceDocumentName = component.Component.SourceDocumentName;
            newPart.SourceLibraryName = component.Component.SourceLibraryName;
            newPart.SymbolReference = component.Component.SymbolReference;
            newPart.UseDBTableName = component.Component.UseDBTableName;
            newPart.UseLibraryName = component.Component.UseLibraryName;
            newPart.VaultGuid = component.Component.VaultGuid;
            // The new part is marked dirty, so it counts as a change to be written out.
            newPart.IsDirty = true;


            // Writes go through the concrete VariantComponent; the interface is only used to test
            // for an existing key.
            VariantComponent componentModel = (VariantComponent)component;
            // An existing entry is overwritten with the indexer, since Add would throw on a
            // duplicate key.
            if (component.VariantToPartMapping.ContainsKey(variant))
            {
                componentModel.VariantToPartMapping[variant] = newPart;
            }
            else
            {
                componentModel.VariantToPartMapping.Add(variant, newPart);
            }

            VariantPart part = newPart;
            // The part is cleared first so it ends up holding exactly the component's parameters,
            // in their order.
            part.ClearParameters();
            foreach (var item in component.Component.Parameters)
            {
                part.AddParameter(item);
            }
            return newPart;
        }

        /// <summary>
        /// Lazily yields the component's first-level implementations whose model type is PCBLIB;
        /// the iterator is created on first enumeration and destroyed in the finally block.
        /// </summary>
        private IEnumerable<ISch_Implementation> GetAllImplementations(ISch_Component component)
        {
            var iter = component.SchIterator_Create();
            try
            {
                var filterSet = new TObjectSet(TObjectId.eSch_Implementation);
                iter.AddFilter_ObjectSet(ref filterSet);
                iter.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);

                var implementation = iter.FirstSchObject() as ISch_Implementation;
                while (implementation != null)
                {
                    // The match ignores case, and a null model type fails through the ?? false
                    // fallback.
                    if (implementation.GetState_ModelType()?.Equals("PCBLIB", StringComparison.OrdinalIgnoreCase) ?? false)
                    {
                        yield return implementation;
                    }
                    implementation = iter.NextSchObject() as ISch_Implementation;
                }
            }
            finally
            {
                component.SchIterator_Destroy(ref iter);
            }
        }

        /// <summary>
        /// Lazily yields the parameters directly under a component or other parametrized group; a
        /// null group yields nothing and creates no iterator.
        /// </summary>
        private IEnumerable<ISch_Parameter> GetAllParameters(ISch_ParametrizedGroup parametrizedGroup)
        {
            if (parametrizedGroup == null)
            {
               yield break;
            }

            var iter = parametrizedGroup.SchIterator_Create();
            try
            {
                var filterSet = new TObjectSet(TObjectId.eParameter);
                iter.AddFilter_ObjectSet(ref filterSet);
                iter.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);

                var parameter = iter.FirstSchObject() as ISch_Parameter;
                while (parameter != null)
                {
                    yield return parameter;
                    parameter = iter.NextSchObject() as ISch_Parameter;
                }
            }
            finally
            {
                parametrizedGroup.SchIterator_Destroy(ref iter);
            }
        }

        /// <summary>
        /// Requires a VariantPart instance; the name lookup itself lives on that class.
        /// </summary>
        public IParameter GetParameterByName(IVariantPart variantPart, string parameterName)
        {
            return ((VariantPart)variantPart).GetParameterByName(parameterName);
        }

        public void ShowProperties()
        {
            // Asks the host to show its properties panel; no model state changes.
            DxpHelper.DisplayPropertiesPanel();
        }

        /// <summary>
        /// Sets or clears the option chosen for a component under one variant; passing a null
        /// option removes the entry, and removing an absent variant does nothing.
        /// </summary>
        public void SetOptionForVariantComponent(IVariantComponent component, IVariant variant, IOption groupOption)
        {
            VariantComponent model = (VariantComponent)component;
            if (groupOption == null)
            {
                model.VariantToOptionMapping.Remove(variant);
                return;
            }
            // Removing before Add replaces any earlier option for the variant, since Add alone
            // would throw on a duplicate key.
            if (model.VariantToOptionMapping.ContainsKey(variant))
            {
                model.VariantToOptionMapping.Remove(variant);
            }
            model.VariantToOptionMapping.Add(variant, groupOption);
        }

        /// <summary>
        /// Stores the flag on the concrete Variant; any other IVariant implementation makes the
        /// cast throw.
        /// </summary>
        public void SetAllowForFabricationOutputsForVariant(IVariant variant, bool value)
        {
            Variant variantModel = (Variant)variant;
            variantModel.AllowForFabricationOutputs = value;
        }

        /// <summary>
        /// Same pattern as the fabrication flag, for the paste mask setting.
        /// </summary>
        public void SetAllowForPasteMaskForVariant(IVariant variant, bool value)
        {
            Variant variantModel = (Variant)variant;
            variantModel.AllowForPasteMask = value;
        }



        public bool GetIsPasteMaskForVariantsAvailable()
        {
            // Reads the host's internal feature flag, which is false when not set.
            return DXP.GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.PasteMask.OutputForVariants", false);

        }

        /// <summary>
        /// Appends the group as given and returns the same instance; the name is not checked
        /// against existing groups.
        /// </summary>
        public IGroup AddGroup(IVariantManagerDocument document, IGroup group)
        {
            VariantManagerDocument model = (VariantManagerDocument)document;
            model.Groups.Add(group);
            return group;
        }

        /// <summary>
        /// Renames only when the new name differs from every group name, ignoring case. A rename
        /// that changes only letter case, such as "Power" to "POWER", returns false at the first
        /// name check.
        /// </summary>
        public bool RenameGroup(IVariantManagerDocument document, IGroup group, string newName)
        {
            if (group == null)
            {
                return false;
            }

            if (string.Equals(group.Name, newName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Any() also sees the group being renamed, but that case is already rejected by the
            // check above.
            if (document.Groups.Any(curGroup => string.Equals(curGroup.Name, newName, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }

            (group as Group).Name = newName;
            return true;
        }

        /// <summary>
        /// Returns false for a null group, otherwise whatever Remove reports, which is false when
        /// the group is not in the list.
        /// </summary>
        public bool DeleteGroup(IVariantManagerDocument document, IGroup group)
        {
            if (group == null)
            {
                return false;
            }
            VariantManagerDocument model = (VariantManagerDocument)document;
            return model.Groups.Remove(group);
        }

        /// <summary>
        /// Renames an option unless any option in the group already has the name, ignoring case.
        /// Unlike RenameGroup, the option itself is part of that check, so renaming it to its own
        /// name in any case returns false.
        /// </summary>
        public bool RenameOption(IGroup group, IOption groupOption, string newName)
        {
            if (group == null || groupOption == null)
            {
                return false;
            }

            if (group.Options.Any(curOption => string.Equals(curOption.Name, newName, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }
            (groupOption as Option).Name = newName;
            return true;
        }

        /// <summary>
        /// First group whose name matches ignoring case, or null when none matches.
        /// </summary>
        public IGroup GetGroupByName(IVariantManagerDocument document, string value)
        {
            return document.Groups.FirstOrDefault(group => string.Equals(group.Name, value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Creates the option, adds it to the concrete Group and returns it.
        /// </summary>
        public IOption AddOption(IGroup groupModel, string name, GroupVariationKind variationKind)
        {
            Option option = new Option(name, variationKind);
            ((Group)groupModel).AddOption(option);
            return option;
        }

        /// <summary>
        /// Null group gives null; otherwise the first option matching the name ignoring case, or
        /// null.
        /// </summary>
        public IOption GetOptionByName(IGroup group, string value)
        {
            if (group == null)
            {
                return null;
            }
            return group.Options.FirstOrDefault(opt => string.Equals(opt.Name, value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Result is the Group's own removal result.
        /// </summary>
        public bool DeleteOption(IGroup groupModel, IOption groupOption)
        {
            return ((Group)groupModel).RemoveOption(groupOption);
        }

        /// <summary>
        /// Builds a new array on each call holding the shared static Fitted and Custom options.
        /// </summary>
        public IReadOnlyCollection<IOption> GetPredefinedOptions()
        {
            return new IOption[] {
                Option.Fitted,
                Option.Custom,
            };
        }

        /// <summary>
        /// Builds a new array on each call holding the three shared static part choices.
        /// </summary>
        public IReadOnlyCollection<IVariantPart> GetPartsOptions()
        {
            return new IVariantPart[] {
                VariantPart.Fitted,
                VariantPart.NotFitted,
                VariantPart.AlternatePart,
            };
        }

        /// <summary>
        /// Maps a group option to a part for one component, overwriting an existing entry instead
        /// of calling Add, which would throw on a duplicate key.
        /// </summary>
        public void SetOptionVariantForComponent(IGroupComponent component, IOption groupOption, IVariantPart part)
        {
            GroupComponent componentModel = (GroupComponent)component;
            if (component.OptionToVariantPartMapping.ContainsKey(groupOption))
            {
                componentModel.Mapping[groupOption] = part;
            }
            else
            {
                componentModel.Mapping.Add(groupOption, part);
            }
        }

        /// <summary>
        /// A component without an entry for the option reads as the shared Fitted part, so an unset
        /// mapping counts as fitted.
        /// </summary>
        public IVariantPart GetOptionVariantForComponent(IGroupComponent component, IOption option)
        {
            if (!component.OptionToVariantPartMapping.ContainsKey(option))
            {
                return VariantPart.Fitted;
            }
            else
            {
                return component.OptionToVariantPartMapping[option];
            }
        }

        /// <summary>
        /// Only vault-managed components can be shown; unmanaged ones return without doing
        /// anything.
        /// </summary>
        public void NavigateToExplorer(IModelComponent component)
        {
            if (!component.IsManaged)
            {
                return;
            }

            // The vault and revision GUIDs go into the command's query-style argument string,
            // separated by '&'.
            DXP.Utils.MessageRouterSendCommandToModule(
                "VaultExplorer:Navigate",
                $"VaultGUID={component.VaultGuid}&RevisionGUID={component.RevisionGuid}&Plugin=Folders",
                null);
        }

        /// <summary>
        /// Lets the user pick a replacement for a part and turns the choice into an Alternate
        /// VariantPart. Null means no search service, no selection, a disabled or unknown vault, or
        /// a missing revision. VariantPart.EmptyPart means the pins did not match and the user
        /// declined the replacement.
        /// </summary>
        public IVariantPart ReplacePart(IModelComponent sourceComponent, IVariantPart component)
        {
            IComponentSearch componentSearch = EDP.Utils.GetComponentSearch();
            if (componentSearch == null)
            {
                return null;
            }

            TComponentSearchResult componentResult;
            bool result;
            // The current part decides which search is used: vault GUIDs for a managed part,
            // library identifier and design item id otherwise, each together with the current
            // footprint.
            if (component.IsManaged)
            {
                ManagedComponentIdentifier managedComponent = new ManagedComponentIdentifier
                {
                    VaultGUID = component.VaultGuid,
                    ItemGUID = component.ItemGuid,
                    RevisionGUID = component.RevisionGuid,
                    FootprintName = component.FootprintName
                };
                result = componentSearch.TrySelectComponentToReplace(managedComponent, out componentResult);
            }
            else
            {
                LibraryComponentIdentifier libraryComponent = new LibraryComponentIdentifier
                {
                    DesignItemID = component.DesignItemId,
                    LibraryIdentifier = component.LibraryIdentifier,
                    FootprintName = component.FootprintName,
                };
                result = componentSearch.TrySelectLibraryComponentToReplace(libraryComponent, out componentResult);
            }

          
            // A false result covers a cancelled or failed selection, and nothing further is
            // loaded.
            if (!result)
            {
                return null;
            }

            ILibraryInterface iLibraryInterface = EDP.Utils.GetLibraryInterface();
            // The selected result, not the part being replaced, decides between the managed and
            // unmanaged builders.
            if (componentResult.IsManaged)
            {
                IEDMS_Vault iEDMS_Vault = EDP.Utils.GetVaultManager().GetInstalledVaultByGUID(componentResult.ManagedComponent.VaultGUID);
                // The vault must be installed and enabled, or the selection is dropped.
                if (iEDMS_Vault == null || !iEDMS_Vault.GetEnabled())
                {
                    return null;
                }
                TManagedComponentRevision managedComponentRevision = componentResult.ManagedComponent;
                // The revision is fetched again from the vault by GUID; a null result ends the
                // replacement.
                IULB_ItemRevision iULB_ItemRevision = iEDMS_Vault.ItemRevisionByGUID(managedComponentRevision.ItemRevision.GetGUID());
                if (iULB_ItemRevision == null)
                {
                    return null;
                }
                return GetManagedVariant(sourceComponent, iLibraryInterface, iEDMS_Vault, iULB_ItemRevision, managedComponentRevision);
            }

            return GetUnmanagedVariant(sourceComponent, componentResult, iLibraryInterface);
        }

        /// <summary>
        /// First variant whose name matches ignoring case, or null.
        /// </summary>
        public IVariant GetVariantByName(IVariantManagerDocument document, string value)
        {
            return document.Variants.FirstOrDefault(variant => string.Equals(variant.Name, value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns what Remove reports; mappings held by components are not touched here.
        /// </summary>
        public bool DeleteVariant(IVariantManagerDocument document, IVariant variant)
        {
            VariantManagerDocument model = (VariantManagerDocument)document;
            return model.Variants.Remove(variant);
        }

        /// <summary>
        /// Sets the name without checking for duplicates and returns true.
        /// </summary>
        public bool RenameVariant(IVariant variant, string value)
        {
            Variant model = (Variant)variant;
            model.Name = value;
            return true;
        }

        /// <summary>
        /// Creates a Variant with the given name, appends it to the concrete document's list and
        /// returns it.
        /// </summary>
        public IVariant AddVariant(IVariantManagerDocument document, string name)
        {
            VariantManagerDocument model = (VariantManagerDocument)document;

            var newVariant = new Variant(name);
            model.Variants.Add(newVariant);

            return newVariant;
        }

        /// <summary>
        /// Returns a new comparator instance on each call.
        /// </summary>
        public IComparer<object> GetGroupComparer()
        {
            return new AlphaNumericComparator();
        }

        /// <summary>
        /// Maps a variant to a part for one component, overwriting an existing entry through the
        /// indexer.
        /// </summary>
        public void SetVariantForComponent(IVariantComponent component, IVariant variant, IVariantPart part)
        {
            VariantComponent model = (VariantComponent)component;
            if (component.VariantToPartMapping.ContainsKey(variant))
            {
                model.VariantToPartMapping[variant] = part;
            }
            else
            {
                model.VariantToPartMapping.Add(variant, part);
            }
        }

        /// <summary>
        /// Hands synchronization to the importer with the stored project and returns its task
        /// unawaited.
        /// </summary>
        public Task UpdateState(IVariantManagerDocument document)
        {
            return this.importer.SynchronizeData(document, project);
        }

        public void ShowDrawingStyles()
        {
            // The dialog result replaces the stored option; with no project the ?. chain stores
            // null, dropping the previous option.
            option = project?.DM_ShowVariantsDrawingStylesDialog(option);
        }

        /// <summary>
        /// Writes a general report with one row per component and rows for its parameters under it,
        /// then opens the written file. Components are sorted by designator. With showOnlyVaried,
        /// components with no non-Fitted part are skipped, and a parameter row is written only when
        /// the parameter may vary and differs across the variants.
        /// </summary>
        public void ShowReport(IVariantManagerDocument document, IReadOnlyCollection<IVariant> variants, bool showOnlyVaried)
        {
            // A null project or factory leads to a null report, and the method returns before
            // anything is built.
            IReportFactory reportFactory = project?.DM_GetReportFactory();

            IGeneralReport report = reportFactory?.BuildGeneralReport(Resources.System_ReportDefaultName);

            if (report == null)
            {
                return;
            }

            // Style strings are built once, since the number of columns depends only on the number
            // of variants.
            string componentStyles = GetReportComponentStyles(variants);
            string parameterStyles = GetReportParameterStyles(variants);

            report.StartReport();
            report.StartSection(Resources.System_ReportDefaultSectionName);
            report.StartTableWithHeading(Resources.System_ReportDefaultTableName, GetReportColumnHeader(variants));
            // The alphanumeric comparator orders designators for the rows; the document's own
            // component order is left unchanged.
            foreach (IVariantComponent variant in document.Components.OrderBy(x => x.Designator, new AlphaNumericComparator()))
            {
                if (showOnlyVaried && !IsComponentVaried(variant, variants))
                {
                    continue;
                }

                report.WriteRow(GetComponentValues(variant, variants), componentStyles);


                // Parameter rows cover every parameter name on the component or on any mapped part
                // for the listed variants.
                foreach (IParameter parameter in GetAllComponentParameters(variant, variants))
                {
                    if (showOnlyVaried)
                    {
                        // In filtered mode a parameter that cannot vary is never written, even if
                        // its values differ.
                        if (parameter.CanBeVaried && IsParameterVaried(parameter, variant, variants))
                        {
                            report.WriteRow(GetParameterValues(parameter, variant, variants), parameterStyles);
                        }

                        continue;
                    }

                    report.WriteRow(GetParameterValues(parameter, variant, variants), parameterStyles);
                }
            }
            report.EndTable();
            report.EndSection();

            report.EndReport();
            // project is not null here, because the report could only have been built through its
            // factory.
            string outputFileName = report.WriteToFile(Path.Combine(project.DM_InitializeOutputPath("Variant"), "VariantReport"));

            // Asks the workspace manager to open the file path that WriteToFile returned.
            DxpHelper.SendCommandToModule("WorkspaceManager", "OpenObject", "Filename=" + outputFileName, false);
        }

        

        /// <summary>
        /// Merges parameters by name, ignoring case. The component's own parameters come first,
        /// then those of each mapped part in variant order, and for each name the first one seen is
        /// kept. A part-only parameter, such as one added on an alternate part, therefore still
        /// gets a report row.
        /// </summary>
        private IEnumerable<IParameter> GetAllComponentParameters(IVariantComponent component, IReadOnlyCollection<IVariant> variants)
        {
            Dictionary<string, IParameter> dic = new Dictionary<string, IParameter>(StringComparer.OrdinalIgnoreCase);
            foreach (IParameter item in component.Component.Parameters)
            {
                if (!dic.ContainsKey(item.Name))
                {
                    dic.Add(item.Name, item);
                }
            }

            foreach (IVariant variant in variants)
            {
                if (component.VariantToPartMapping.ContainsKey(variant))
                {
                    IVariantPart part = component.VariantToPartMapping[variant];
                    foreach (IParameter parameter in part.Parameters)
                    {
                        if (!dic.ContainsKey(parameter.Name))
                        {
                            dic.Add(parameter.Name, parameter);
                        }
                    }
                }
            }
            // ToList takes a snapshot, so later changes to the dictionary would not affect the
            // returned sequence.
            return dic.Values.ToList();
        }

        #endregion Implementation of IVariantManagerRepository

        #region Private methods

        /// <summary>
        /// Walks the variants in order and takes the first mapped non-null part as the reference.
        /// It returns true once a later mapped part differs from it in fitted state; when both are
        /// fitted, it returns whether the values differ, and later variants are not examined.
        /// Unmapped variants are skipped. Example: A fitted with 10k and B NotFitted gives true
        /// from the fitted-state check.
        /// </summary>
        private bool IsParameterVaried(IParameter parameter, IVariantComponent component, IReadOnlyCollection<IVariant> variants)
        {
            // No variants means nothing to compare, so the parameter counts as not varied.
            if (variants.Count == 0)
            {
                return false;
            }

            IVariantPart firstPart = null;
            bool isComponentFitted = false;
            foreach (IVariant variant in variants)
            {
                if (!component.VariantToPartMapping.ContainsKey(variant))
                {
                    continue;
                }
                IVariantPart part = component.VariantToPartMapping[variant];
                // A null part counts as not fitted, just like a NotFitted part.
                bool currentPartFitted = part != null && part.Kind != VariationKind.NotFitted;
                if (isComponentFitted && currentPartFitted)
                {
                    IParameter firstParameter = ((VariantPart)firstPart).GetParameterByName(parameter.Name);
                    IParameter actualParameter = ((VariantPart)part).GetParameterByName(parameter.Name);
                    // The comparison ignores case and tolerates nulls, so a parameter present on
                    // one part and missing on the other counts as varied.
                    return !string.Equals(firstParameter?.Value, actualParameter?.Value, StringComparison.OrdinalIgnoreCase);
                }

                // This check applies only once a reference part has been recorded.
                if (firstPart != null && isComponentFitted != currentPartFitted)
                {
                    return true;
                }

                // The first non-null mapped part is recorded here as the reference part.
                if (part != null && firstPart == null)
                {
                    firstPart = part;
                    isComponentFitted = firstPart.Kind != VariationKind.NotFitted;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one delimited parameter row: two blank cells, then the name, then a value for
        /// each variant. Example: "Value" is 10k, V1 unmapped, V2 NotFitted, V3 overrides 22k; the
        /// row is " | |Value|10k| |22k".
        /// </summary>
        private string GetParameterValues(IParameter parameter, IVariantComponent component, IReadOnlyCollection<IVariant> variants)
        {
            StringBuilder result = new StringBuilder();
            result.Append(EmptyParameterValue);
            result.Append($"{ParametersDelimiter} ");
            result.Append($"{ParametersDelimiter}{parameter.Name}");
            foreach (IVariant variant in variants)
            {
                // An unmapped variant shows the component's own value, or a space when that value
                // is null.
                if (!component.VariantToPartMapping.ContainsKey(variant))
                {
                    result.Append($"{ParametersDelimiter}{parameter.Value ?? EmptyParameterValue}");
                    continue;
                }
                IVariantPart variantPart = component.VariantToPartMapping[variant];
                // A not-fitted part shows a blank cell rather than a value.
                if (variantPart.Kind == VariationKind.NotFitted)
                {
                    result.Append($"{ParametersDelimiter} ");
                    continue;
                }

                // A fitted or alternate part without its own parameter of this name falls back to
                // the component's value.
                IParameter variationParameter = ((VariantPart)variantPart).GetParameterByName(parameter.Name);
                if (variationParameter == null)
                {
                    result.Append($"{ParametersDelimiter}{parameter.Value ?? EmptyParameterValue}");
                    continue;
                }

                result.Append($"{ParametersDelimiter}{variationParameter.Value ?? EmptyParameterValue}");
            }

            // Trimming drops only delimiters at either end of the row.
            return result.ToString().Trim(ParametersDelimiter[0]);
        }

        /// <summary>
        /// Builds the component row: designator, source document, a blank cell for the name column,
        /// then the fitted or not-fitted resource text for each variant. An unmapped variant, a
        /// null part or an alternate part all show the fitted text; only NotFitted differs.
        /// </summary>
        private string GetComponentValues(IVariantComponent component, IReadOnlyCollection<IVariant> variants)
        {
            StringBuilder result = new StringBuilder();
            result.Append(component.Component.Designator);
            result.Append($"{ParametersDelimiter}{component.Component.SourceDocumentName}");
            result.Append($"{ParametersDelimiter} ");
            foreach (IVariant variant in variants)
            {
                if (!component.VariantToPartMapping.ContainsKey(variant))
                {
                    result.Append($"{ParametersDelimiter}{Resources.ComponentsView_Predefined_FittedSimple}");
                }
                else
                {
                    IVariantPart variantPart = component.VariantToPartMapping[variant];
                    if (variantPart == null)
                    {
                        result.Append($"{ParametersDelimiter}{Resources.ComponentsView_Predefined_FittedSimple}");
                        continue;
                    }
                    result.Append(variantPart.Kind == VariationKind.NotFitted ? $"{ParametersDelimiter}{Resources.ComponentsView_Predefined_NotFitted}" : $"{ParametersDelimiter}{Resources.ComponentsView_Predefined_FittedSimple}");
                }
            }

            return result.ToString().Trim(ParametersDelimiter[0]);
        }

        /// <summary>
        /// Builds one style per column: two white entries, then tinted ones for the remaining
        /// columns. With two variants the loop runs from 2 to 4, three times, giving 5 entries,
        /// which equals the 3 fixed columns plus 2 variant columns.
        /// </summary>
        private string GetReportParameterStyles(IReadOnlyCollection<IVariant> variants)
        {
            StringBuilder result = new StringBuilder();
            result.Append(DefaultParameterStyleFormat);
            result.Append($@"{ParametersDelimiter}background-color : #FFFFFF");
            for (int iteratorVariation = DefaultColumnsCount - 1; iteratorVariation < variants.Count + DefaultColumnsCount; iteratorVariation++)
            {
                result.Append($@"{ParametersDelimiter}background-color : #F3F3E3");
            }

            return result.ToString().Trim(ParametersDelimiter[0]);
        }

        /// <summary>
        /// Repeats the component style once for each column, e.g. 5 entries for two variants; the
        /// leading delimiter is trimmed off.
        /// </summary>
        private string GetReportComponentStyles(IReadOnlyCollection<IVariant> variants)
        {
            StringBuilder result = new StringBuilder();
            for (int iteratorVariation = 0; iteratorVariation < variants.Count + DefaultColumnsCount; iteratorVariation++)
            {
                result.Append($@"{ParametersDelimiter}{DefaultComponentStyleFormat}");
            }

            return result.ToString().Trim(ParametersDelimiter[0]);
        }

        /// <summary>
        /// Header names: the three fixed resource names, then each variant name with any '&lt;' or
        /// '&gt;' stripped from its ends, so "&lt;X&gt;" becomes "X".
        /// </summary>
        private string GetReportColumnHeader(IReadOnlyCollection<IVariant> variants)
        {
            StringBuilder result = new StringBuilder();
            // First columns
            result.Append($@"{Resources.System_ReportDefaultPhysicalColumnName}{ParametersDelimiter}{Resources.System_ReportDefaultDocumentColumnName}{ParametersDelimiter}{Resources.System_ReportDefaultParameterNameColumnName}");
            // Variants column
            foreach (IVariant variant in variants)
            {
                result.Append($"{ParametersDelimiter}{variant.Name.Trim('<', '>')}"); //Remove special <> characters of predefined variants for export reasons
            }
            return result.ToString().Trim(ParametersDelimiter[0]);
        }

        /// <summary>
        /// True when any listed variant maps the component to a non-null part that is not Fitted,
        /// whether NotFitted or Alternate; unmapped variants and null parts do not count.
        /// </summary>
        private bool IsComponentVaried(IVariantComponent component, IReadOnlyCollection<IVariant> variants)
        {
            foreach (IVariant variant in variants)
            {
                if (!component.VariantToPartMapping.ContainsKey(variant))
                {
                    continue;
                }
                IVariantPart part = component.VariantToPartMapping[variant];
                if (part != null && part.Kind != VariationKind.Fitted)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Private methods

        /// <summary>
        /// Returns the document's collection as it stands; LoadData is what fills it from the
        /// project.
        /// </summary>
        public IReadOnlyCollection<IParameter> GetProjectParameters(IVariantManagerDocument variantManagerDocument)
        {
            return variantManagerDocument.ProjectParameters;
        }

        /// <summary>
        /// Writes a tab-separated table: a header row with "Component name", "Designator" and the
        /// variant names, a blank line, then one row per argument. Lines end with "\n". Nothing is
        /// written unless the user confirms the save dialog.
        /// </summary>
        public void SaveToTxt(SaveVariantArg[] variantArgs, string[] variantNames)
        {
            StringBuilder result = new StringBuilder();
            result.Append("Component name\tDesignator");
            foreach (var variantName in variantNames)
            {
                result.Append($"\t{variantName}");
            }
            result.Append("\n\n");
            foreach (var variantArg in variantArgs)
            {
                result.Append($"{variantArg.ComponentName}\t{variantArg.Designator}");
                // Arguments with null Variants still get their name and designator cells.
                if (variantArg.Variants != null)
                {
                    foreach (var variant in variantArg.Variants)
                    {
                        result.Append($"\t{variant}");
                    }
                }
                result.Append("\n");
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "TXT files (*.txt)|*.txt";
            saveFileDialog.FileName = DefaultTxtFileName;
            // Cancel leaves no file; File.WriteAllText overwrites an existing file of the chosen
            // name.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                File.WriteAllText(saveFileDialog.FileName, result.ToString());
            }
        }

        /// <summary>
        /// True when any component maps this variant to a part other than VariantPart.Fitted;
        /// unmapped components do not count, but a null mapped part does, since Equals(null,
        /// Fitted) is false.
        /// </summary>
        public bool HasComponentVariations(IVariantManagerDocument document, IVariant variant)
        {
            foreach (var component in document.Components)
            {
                if (!component.VariantToPartMapping.ContainsKey(variant))
                {
                    continue;
                }

                var variantPart = component.VariantToPartMapping[variant];
                if (!Equals(variantPart, VariantPart.Fitted))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The document argument is ignored; the shared origin variant comes back every time.
        /// </summary>
        public IVariant GetOriginalBaseVariant(IVariantManagerDocument document)
        {
            return Variant.Origin;
        }

        /// <summary>
        /// Writes a header line and one line per item to a data file, then runs the report
        /// generator on it. The generator gets the project path with a .CMP extension and the data
        /// file path, and the data file is deleted afterwards.
        /// </summary>
        public void ShowQuickReport(IQuickReportSource source)
        {
            var projectFilePath = project.DM_ProjectFullPath();
            // GetTempFileName creates an empty file and returns its path, which is the default
            // place for the data.
            var quickReportDataFilePath = Path.GetTempFileName();
            try
            {
                // When the project file is not on disk, the data goes to the user's Documents
                // folder under the project file name instead, unless a file of that name is
                // already there.
                if (!File.Exists(projectFilePath))
                {
                    var documentsFilePath = Path.Combine(
                       Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                       Path.GetFileName(projectFilePath));
                    if (!File.Exists(documentsFilePath))
                    {
                        quickReportDataFilePath = documentsFilePath;
                    }
                }

                // The file is new or empty here, so OpenOrCreate, which does not truncate, leaves
                // no stale trailing bytes.
                using (var writer = new FileStream(quickReportDataFilePath, FileMode.OpenOrCreate))
                using (var quickReportDataFileStream = new StreamWriter(writer))
                {
                    var header = string.Empty;
                    foreach (var headerInfo in source.HeaderInfos)
                    {
                        // Each header field is written as Field=field~type~name~size, and fields
                        // are joined with '|'; Trim then drops the trailing '|' after the last
                        // one.
                        header += $"Field={headerInfo.Field}~{headerInfo.Type}~{headerInfo.Name}~{headerInfo.Size}|";
                    }
                    quickReportDataFileStream.WriteLine(header.Trim('|'));

                    foreach (var info in source.ItemInfos)
                    {
                        // Each item line is its values joined by '|', in the order the source
                        // gives them.
                        quickReportDataFileStream.WriteLine(string.Join("|", info.Values));
                    }

                }

                // ChangeExtension swaps only the extension, e.g. Board.PrjPcb becomes Board.CMP;
                // the template path is passed empty.
                var parameters = $"ProjectFilePath={Path.ChangeExtension(projectFilePath, ".CMP")}"
                                 + "|TemplateFilePath="
                                 + $"|DataFilePath={quickReportDataFilePath}";

                DxpHelper.SendCommandToModule(
                    "ReportGenerator",
                    "RunReport",
                    parameters,
                    true);
            }
            finally
            {
                // Runs even when writing or the report command throws; a failed delete is
                // swallowed, so cleanup never raises an error to the caller.
                try
                {
                    File.Delete(quickReportDataFilePath);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Renames through the concrete Parameter; other names on the same part or variant are not
        /// checked.
        /// </summary>
        public void RenameParameter(IParameter parameter, string name)
        {
            Parameter parameterModel = (Parameter)parameter;
            parameterModel.Name = name;
        }

        /// <summary>
        /// Stores the value's string form, or null for a null value.
        /// </summary>
        public void SetParameterValue(IParameter parameter, object value)
        {
            Parameter parameterModel = (Parameter)parameter;
            parameterModel.Value = value?.ToString();
        }

        /// <summary>
        /// Adds a string parameter with an empty value to the variant, named after the default
        /// resource name and made unique among the variant's parameter names, ignoring case.
        /// </summary>
        public IParameter AddVariantParameter(IVariantManagerDocument document, IVariant variant)
        {
            Variant variantModel = (Variant)variant;
            HashSet<string> set = new HashSet<string>(variant.Parameters.Select(param => param.Name), StringComparer.OrdinalIgnoreCase);
            Parameter parameter = new Parameter(GenerateUniqueName(Resources.VariantView_VariantParameters_DefaultName, set), string.Empty, VariantParameterType.SimpleString);
            variantModel.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// Removes the variant's parameter with the same name, which may be a different instance
        /// from the one passed; nothing happens when no such name exists.
        /// </summary>
        public void DeleteVariantParameter(IVariantManagerDocument document, IVariant variant, IParameter parameter)
        {
            Variant variantModel = (Variant)variant;
            IParameter actualParameter = variantModel.GetParameterByName(parameter.Name);
            if (actualParameter != null)
            {
                variantModel.RemoveParameter(actualParameter);
            }

        }

        /// <summary>
        /// Edits a part's parameter while keeping the component's original intact. With no
        /// original, the parameter is set directly. A value equal to the original's, compared
        /// ordinally and case-sensitively, removes the override and puts the original back. If the
        /// part still holds the original itself, a clone takes the new value and replaces it.
        /// Otherwise the override already on the part is edited in place.
        /// </summary>
        public void SetParameterValue(IParameter originalParameter, IVariantPart variantPart, IParameter parameter, object value)
        {
            VariantPart variantModel = (VariantPart)variantPart;
            if (originalParameter == null)
            {
                SetParameterValue(parameter, value);
                return;
            }

            if (string.Equals(originalParameter.Value, value?.ToString()))
            {
                variantModel.RemoveParameter(parameter);
                variantModel.AddParameter(originalParameter);
                return;
            }

            // Cloning here keeps the shared original unchanged, since the same Parameter object
            // can also sit on the component.
            if (Equals(originalParameter, parameter))
            {
                Parameter cloned = (Parameter)(originalParameter as ICloneable)?.Clone();
                SetParameterValue(cloned, value);
                variantModel.RemoveParameter(originalParameter);
                variantModel.AddParameter(cloned);
                return;
            }

            SetParameterValue(parameter, value);
        }

        /// <summary>
        /// Same effect as RenameParameter; no uniqueness check.
        /// </summary>
        public void SetVariantParameterName(IParameter parameter, string name)
        {
            Parameter parameterModel = (Parameter)parameter;
            parameterModel.Name = name;
        }

        public void SetVariantParameterValue(IParameter parameter, string value)
        {
            Parameter parameterModel = (Parameter)parameter;
            parameterModel.Value = value;
        }

        /// <summary>
        /// Tries the pattern, then the pattern with 1, 2 and so on, until a name is free. Example:
        /// with {P, P1} taken, P and P1 are rejected and P2 is returned.
        /// </summary>
        private string GenerateUniqueName(string pattern, HashSet<string> existingItems)
        {
            string result = pattern;
            int iter = 1;
            while (existingItems.Contains(result))
            {
                result = $"{pattern}{iter}";
                iter++;
            }
            return result;
        }

        /// <summary>
        /// Cross-probes to the component in the flattened design. A match on the last segment of
        /// the unique id wins at once; failing that, the last component whose logical designator
        /// equals the model's designator, ignoring case, is probed. With no match nothing happens,
        /// and any exception is logged and rethrown.
        /// </summary>
        public void NavigateToComponent(IModelComponent component)
        {
            try
            {
                IComponent prelasComponent = null;
                IDocument flattened = project.DM_DocumentFlattened();
                if (flattened != null)
                {
                    IList<IComponent> source = GetComponentsFromDocument(flattened);
                    foreach (IComponent item in source)
                    {
                        // Comparing only the segment after the last backslash lets ids match even
                        // when their path prefixes differ.
                        if (TrimUniqueId(item.DM_UniqueId()) == TrimUniqueId(component.Identity))
                        {
                            item.DM_DoCrossProbe();
                            return;
                        }

                        if (string.Equals(item.DM_LogicalDesignator(), component.Designator, StringComparison.OrdinalIgnoreCase))
                        {
                            // The candidate is overwritten by each later designator match, so the
                            // last one found is kept.
                            prelasComponent = item;
                        }
                    }
                }

                prelasComponent?.DM_DoCrossProbe();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the schematic-document, sheet-symbol and component-class group types once per
        /// document and caches them in AvailableGroupTypes. Later calls return the cache while it
        /// is non-empty. Groups already in the document are reused by identity, so their existing
        /// mappings survive a rebuild.
        /// </summary>
        public async Task<IReadOnlyCollection<IGroupType>> GetGroupTypes(IVariantManagerDocument document)
        {
            // Without a project there is nothing to scan, so an empty array is returned and
            // nothing is cached.
            if (this.project == null)
            {
                return new IGroupType[0];
            }

            if (document.AvailableGroupTypes.Count > 0)
            {
                return document.AvailableGroupTypes;
            }

            VariantManagerDocument documentInternal = (VariantManagerDocument)document;
            IDocument flattened = this.project.DM_DocumentFlattened();
            IEnumerable<IDocument> documents = DxpHelper.GetSchematicDocuments(project);

            // Components are grouped by their logical owner document id, so each sheet can find
            // its own components by id.
            IList<IComponent> allComponents = GetComponentsFromDocument(flattened);
            //Fill map
            Dictionary<string, List<IComponent>> documentsIdToComponentsMap = new Dictionary<string, List<IComponent>>(StringComparer.OrdinalIgnoreCase);
            FillDocumentMap(allComponents, documentsIdToComponentsMap);

            Dictionary<GroupKind, GroupType> groupTypes = new Dictionary<GroupKind, GroupType>();
            Dictionary<string, Group> componentClassMap = new Dictionary<string, Group>();

            Dictionary<string, IGroup> netClassGroups = new Dictionary<string, IGroup>();
            Dictionary<string, IGroup> documentGroups = new Dictionary<string, IGroup>();
            Dictionary<string, IGroup> sheetSymbolGroups = new Dictionary<string, IGroup>();
            // Existing groups are sorted into lookups by kind; Add throws if two groups of one
            // kind share an identity.
            foreach (IGroup group in document.Groups)
            {
                switch (group.Kind)
                {
                    case GroupKind.SchDocument:
                        documentGroups.Add(group.Identity, group);
                        break;
                    case GroupKind.SheetSymbol:
                        sheetSymbolGroups.Add(group.Identity, group);
                        break;
                    case GroupKind.ComponentClass:
                        netClassGroups.Add(group.Identity, group);
                        break;
                }
            }

            // The scan runs on a worker thread; ConfigureAwait(true) resumes on the captured
            // context before returning. The results are appended to the document's cache inside
            // the task.
            await Task.Run(() =>
            {
                foreach (IDocument schDocument in documents)
                {
                    AddDocumentTypeGroups(documentInternal, groupTypes, schDocument, documentGroups, documentsIdToComponentsMap);
                    AddSheetSymbolTypeGroups(documentInternal, groupTypes, schDocument, sheetSymbolGroups, documentsIdToComponentsMap);
                }

                AddComponentClassesTypeGroups(documentInternal, flattened, allComponents, componentClassMap, netClassGroups);

                // The class type is added whenever any class exists, even one whose members
                // matched no component and so has an empty group.
                if (componentClassMap.Count > 0)
                {
                    GroupType classType = new GroupType(GroupKind.ComponentClass, Resources.GroupsView_GroupKind_ComponentClass);
                    groupTypes.Add(classType.Kind, classType);
                    foreach (KeyValuePair<string, Group> group in componentClassMap)
                    {
                        classType.Groups.Add(group.Value);
                    }
                }

                //Convert map
                documentInternal.AvailableGroupTypes.AddRange(groupTypes.Values);
            }).ConfigureAwait(true);

            // Returns a snapshot array of the types built in this call, in dictionary order.
            return groupTypes.Values.ToArray();

        }

        /// <summary>
        /// Appends each component to the list for its logical owner document id, creating lists on
        /// demand; components without an owner document are left out.
        /// </summary>
        private void FillDocumentMap(IList<IComponent> allComponents, Dictionary<string, List<IComponent>> documentIdToComponentMap)
        {
            foreach (IComponent component in allComponents)
            {
                IDocument logicalOwnerDocument = component.DM_LogicalOwnerDocument();
                if (logicalOwnerDocument == null)
                {
                    continue;
                }

                string id = logicalOwnerDocument.DM_DocumentID();
                if (!documentIdToComponentMap.ContainsKey(id))
                {
                    documentIdToComponentMap.Add(id, new List<IComponent>());
                }
                documentIdToComponentMap[id].Add(component);
            }
        }

        public IReadOnlyCollection<IGroup> GetGroups(IVariantManagerDocument document)
        {
            return document.Groups;
        }

        /// <summary>
        /// Copies every project parameter into the document, keeping its name, value and system
        /// flag. A null document returns at once; otherwise Initialize must have supplied a
        /// project, or reading the parameter count throws.
        /// </summary>
        public Task LoadData(IVariantManagerDocument document)
        {
            if (document == null)
            {
                return Task.CompletedTask;
            }

            VariantManagerDocument documentInternal = (VariantManagerDocument)document;
            int count = this.project.DM_ParameterCount();
            for (int index = 0; index < count; index++)
            {
                IWorkspaceParameter parameter = this.project.DM_Parameters(index);
                // These parameters use the two-argument constructor, so their variation type is
                // whatever Parameter gives by default.
                documentInternal.AddParameter(new Parameter(parameter.DM_Name(), parameter.DM_Value())
                {
                    IsSystemParameter = parameter.DM_IsSystemParameter(),
                });
            }
            return Task.CompletedTask;
        }

        public IReadOnlyCollection<IVariant> GetVariants(IVariantManagerDocument document)
        {
            return document.Variants;
        }

        /// <summary>
        /// Loads the flattened design's components into the document once and then returns the
        /// cached list while IsComponentsLoaded is set. Each component goes through the shared
        /// cache keyed by its logical owner document.
        /// </summary>
        public async Task<IReadOnlyCollection<IVariantComponent>> GetComponents(IVariantManagerDocument document)
        {
            VariantManagerDocument docInternal = (VariantManagerDocument)document;
            if (docInternal.IsComponentsLoaded)
            {
                return docInternal.Components;
            }

            IDocument doc = project.DM_DocumentFlattened();
            // The component scan runs on a worker thread; the loaded flag is set only after it
            // completes.
            await Task.Run(() =>
            {
                foreach (IComponent component in GetComponentsFromDocument(doc))
                {
                    if (component.DM_IsInferredObject())
                    {
                        continue;
                    }

                    AddComponentToDocument(docInternal, component, component.DM_LogicalOwnerDocument());
                }
            });

            docInternal.IsComponentsLoaded = true;
            return docInternal.Components;
        }

        /// <summary>
        /// Builds an Alternate part for a library component picked in the search. It fills library
        /// path, table and footprint data, then the name and description from the loaded symbol,
        /// then the symbol's parameters. If the part being replaced loads but the pins are not
        /// compatible, or the new symbol fails to load, VariantPart.EmptyPart is returned.
        /// </summary>
        private VariantPart GetUnmanagedVariant(IModelComponent sourceComponent, TComponentSearchResult componentResult, ILibraryInterface libraryInterface)
        {
            LibraryComponentIdentifier libraryComponent = componentResult.LibraryComponent;
            // The library path and table come back through out arguments; only the path's file
            // name is kept, and a null table becomes an empty string.
            libraryInterface.FindLibraryInformation(TLibIdentifierKind.eLibIdentifierKindIntLibMan, libraryComponent.LibraryIdentifier, libraryComponent.DesignItemID, out string sourceLibraryPath, out string tableName);
            ISch_Component schComponent = SchServer?.LoadComponent(TLibIdentifierKind.eLibIdentifierKindAny, libraryComponent.LibraryIdentifier, libraryComponent.DesignItemID);

            // The design item id serves as the part's identity, and the vault fields are set empty
            // because the part is not vault-managed.
            VariantPart result = new VariantPart(libraryComponent.DesignItemID, VariationKind.Alternate);
            result.VaultGuid = string.Empty;
            result.ItemGuid = string.Empty;
            result.RevisionGuid = string.Empty;
            result.SymbolReference = string.Empty;
            result.DesignItemId = libraryComponent.DesignItemID;
            result.LibraryIdentifier = libraryComponent.LibraryIdentifier;

            result.SourceLibraryName = Path.GetFileName(sourceLibraryPath);
            result.UseLibraryName = !string.IsNullOrEmpty(sourceLibraryPath);
            result.DatabaseTableName = tableName ?? string.Empty;
            result.UseDBTableName = !string.IsNullOrEmpty(tableName);
            result.FootprintName = libraryComponent.FootprintName;
            result.IsDirty = true;

            // When the symbol cannot be loaded, the design item id and the "unavailable" resource
            // text stand in for name and description.
            if (schComponent != null)
            {
                result.Name = schComponent.GetState_SchComment()?.GetState_Text();
                result.Description = schComponent.GetState_ComponentDescription();
            }
            else
            {
                result.Name = libraryComponent.DesignItemID;
                result.Description = Resources.ComponentsView_Unavailble;
            }

            // The part being replaced is loaded by vault GUID when managed, otherwise by library
            // identifier, in both cases with its design item id.
            ISch_Component schComponentToReplace = sourceComponent.IsManaged
                ? SchServer?.LoadComponent(TLibIdentifierKind.eLibIdentifierKindIntLibMan, sourceComponent.VaultGuid, sourceComponent.DesignItemId)
                : SchServer?.LoadComponent(TLibIdentifierKind.eLibIdentifierKindAny, sourceComponent.LibraryIdentifier, sourceComponent.DesignItemId);
            LoadPartParameters(schComponent, result);
            // The pin check runs only when the replaced part loaded; a null replacement symbol
            // then fails without a prompt, because the compatibility check returns false for null.
            if (schComponentToReplace != null && !SchComponentsArePinCompatible(schComponentToReplace, schComponent))
            {
                return VariantPart.EmptyPart;
            }
            return result;
        }

        /// <summary>
        /// ItemGuid is set from GetItemGUID and RevisionGuid from GetGUID.
        /// </summary>
        private VariantPart GetManagedVariant(IModelComponent sourceComponent, ILibraryInterface libraryInterface, IEDMS_Vault vault, IULB_ItemRevision revision, TManagedComponentRevision libraryComponent)
        {
            // Builds an Alternate part for a vault revision: the revision HRID becomes identity,
            // name, symbol reference and design item id, the vault HRID the library name, and the
            // display path the library identifier. The result then goes through the same symbol
            // loading and pin check as the unmanaged case.
            string componentDisplayPath = libraryInterface.FindComponentDisplayPath(TLibIdentifierKind.eLibIdentifierKindIntLibMan, vault.GetHRID(), revision.GetHRID());
            VariantPart variant = new VariantPart(revision.GetHRID(), VariationKind.Alternate);
            variant.VaultGuid = vault.GetVaultGUID();
            variant.ItemGuid = revision.GetItemGUID();
            variant.RevisionGuid = revision.GetGUID();
            variant.SymbolReference = revision.GetHRID();
            variant.DesignItemId = revision.GetHRID();
            variant.LibraryIdentifier = componentDisplayPath;
            variant.SourceLibraryName = vault.GetHRID();
            variant.UseLibraryName = true;
            variant.DatabaseTableName = string.Empty;
            variant.UseDBTableName = false;
            variant.FootprintName = libraryComponent.FootprintName;
            variant.Name = revision.GetHRID();
            variant.Description = revision.GetDescription();
            variant.IsDirty = true;

            // The new symbol is loaded by vault GUID and revision GUID; if the load fails, no
            // parameters are added to the part.
            ISch_Component schComponent = SchServer?.LoadComponent(
                                              TLibIdentifierKind.eLibIdentifierKindIntLibMan,
                                              vault.GetVaultGUID(),
                                              revision.GetGUID());
            ISch_Component schComponentToReplace = sourceComponent.IsManaged
                ? SchServer?.LoadComponent(TLibIdentifierKind.eLibIdentifierKindIntLibMan, sourceComponent.VaultGuid, sourceComponent.DesignItemId)
                : SchServer?.LoadComponent(TLibIdentifierKind.eLibIdentifierKindAny, sourceComponent.LibraryIdentifier, sourceComponent.DesignItemId);
            LoadPartParameters(schComponent, variant);

            // Returns EmptyPart when the pins differ and the user declines, or when the
            // replacement symbol did not load while the original did.
            if (schComponentToReplace != null && !SchComponentsArePinCompatible(schComponentToReplace, schComponent))
            {
                return VariantPart.EmptyPart;
            }
            return variant;
        }

        /// <summary>
        /// Compares pin layouts after aligning the candidate with the standard; a mismatch is left
        /// to the user's yes or no. Either symbol being null gives false with no prompt.
        /// </summary>
        private bool SchComponentsArePinCompatible(ISch_Component schComponentStandard, ISch_Component schComponent)
        {
            if (schComponentStandard == null || schComponent == null)
            {
                return false;
            }

            // The candidate takes the standard's part, display mode, hidden-pin setting,
            // orientation, mirroring and position, so that coordinates can be compared directly.
            UnifySchComponents(schComponentStandard, schComponent);
            bool result = ComparePinLocations(schComponentStandard, schComponent);
            // The candidate is reset before the prompt, whatever the comparison result.
            NormalizeSchComponent(schComponent);

            if (result)
            {
                return true;
            }

            // The warning text is formatted with the two design item ids and a newline; the answer
            // becomes the return value.
            return DXP.Utils.ConfirmNoYes(string.Format(Resources.Notification_Warninig_ComponentNotPinCompartible,
                schComponentStandard.GetState_DesignItemId(), schComponent.GetState_DesignItemId(), Environment.NewLine));
        }

        /// <summary>
        /// Copies view and placement state from the standard onto the candidate. The orientation is
        /// set before any mirroring, and the final move puts the candidate at the standard's
        /// location.
        /// </summary>
        private void UnifySchComponents(ISch_Component schComponentStandard, ISch_Component schComponentChange)
        {
            schComponentChange.SetState_CurrentPartID(schComponentStandard.GetState_CurrentPartID());
            schComponentChange.SetState_DisplayMode(schComponentStandard.GetState_DisplayMode());
            schComponentChange.SetState_ShowHiddenPins(schComponentStandard.GetState_ShowHiddenPins());
            schComponentChange.SetState_Orientation(schComponentStandard.GetState_Orientation());
            if (schComponentStandard.GetState_IsMirrored())
            {
                schComponentChange.Mirror(schComponentStandard.GetState_Location());
            }
            schComponentChange.MoveToXY(schComponentStandard.GetState_Location().X, schComponentStandard.GetState_Location().Y);
        }

        /// <summary>
        /// Checks that every pin of the first symbol has its own matching pin in the second, with
        /// equal counts. Example: pins at (0,0),(0,0) against (0,0),(10,0) fail, because the second
        /// (0,0) finds no partner once the first one is used.
        /// </summary>
        private bool ComparePinLocations(ISch_Component schComponent1, ISch_Component schComponent2)
        {
            List<ISch_Pin> pins1 = GetPins(schComponent1).ToList();
            List<ISch_Pin> pins2 = GetPins(schComponent2).ToList();
            if (pins1.Count != pins2.Count)
            {
                return false;
            }

            foreach (ISch_Pin pin1 in pins1)
            {
                ISch_Pin pin2 = pins2.FirstOrDefault(p => SchComponentPinComparer(p, pin1));
                if (pin2 == null)
                {
                    return false;
                }
                else
                {
                    // Removing the matched pin stops one pin from pairing with two pins of the
                    // first symbol.
                    pins2.Remove(pin2);
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the symbol back to part 1, display mode 0, hidden pins off, no rotation, not
        /// mirrored, at the origin.
        /// </summary>
        private void NormalizeSchComponent(ISch_Component schComponent)
        {
            schComponent.SetState_CurrentPartID(1);
            schComponent.SetState_DisplayMode(0);
            schComponent.SetState_ShowHiddenPins(false);
            schComponent.SetState_Orientation(TRotationBy90.eRotate0);
            if (schComponent.GetState_IsMirrored())
            {
                // Mirroring about its own location undoes the mirror without shifting the symbol.
                schComponent.Mirror(schComponent.GetState_Location());
            }
            schComponent.MoveToXY(0, 0);
        }

        /// <summary>
        /// Adds parameters from a loaded symbol to the part: Description first, then Footprint with
        /// the names of all PCBLIB models as choices, then every parameter on the symbol. A null
        /// symbol adds nothing.
        /// </summary>
        private void LoadPartParameters(ISch_Component schComponent, VariantPart newPart)
        {
            if (schComponent == null)
            {
                return;
            }

            newPart.AddParameter(new Parameter("Description", schComponent.GetState_ComponentDescription()));
            List<ISch_Implementation> implementations = GetAllImplementations(schComponent).ToList();
            // The current implementation is preferred, then the first PCBLIB one; with none, the
            // footprint value is null.
            ISch_Implementation supportedFootprint = implementations.FirstOrDefault(x => x.GetState_IsCurrent()) ?? implementations.FirstOrDefault();

            Parameter parameter = new Parameter("Footprint", supportedFootprint?.GetState_ModelName(), GetParameterType("Footprint"));
            newPart.AddParameter(parameter);

            // The type comes from GetParameterType("Footprint"), which is SchEntityName, so the
            // choices are filled here.
            if (parameter.Type == VariantParameterType.SchEntityName)
            {
                parameter.AvailableEntityValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var implementation in implementations)
                {
                    if (!parameter.AvailableEntityValues.Contains(implementation.GetState_UniqueId()))
                    {
                        parameter.AvailableEntityValues.Add(implementation.GetState_ModelName());
                    }
                }
            }


            IEnumerable<ISch_Parameter> parameters = GetAllParameters(schComponent);
            foreach (ISch_Parameter item in parameters)
            {
                Parameter parameterModel = new Parameter(item.GetState_Name(), item.GetState_Text(), GetParameterType(item.GetState_Name()));
                parameterModel.IsSystemParameter = item.GetState_IsSystemParameter();
                // Same rule as CanParameterBeVaried: non-system parameters can vary, and system
                // ones only when named in VariedSystemParameters.
                parameterModel.CanBeVaried = !item.GetState_IsSystemParameter() || VariedSystemParameters.Contains(parameterModel.Name);
                newPart.AddParameter(parameterModel);
            }
        }

        /// <summary>
        /// Keeps the text after the last backslash, e.g. "\A\B" becomes "B". An id with no
        /// backslash, or one ending in a backslash such as "A\", is returned whole.
        /// </summary>
        private string TrimUniqueId(string identity)
        {
            int lastIndexOfSlash = identity.LastIndexOf(@"\", StringComparison.Ordinal);
            if (lastIndexOfSlash != -1 && lastIndexOfSlash != identity.Length - 1)
            {
                return identity.Substring(lastIndexOfSlash + 1);
            }

            return identity;
        }

        /// <summary>
        /// Fills one group per component class of the flattened document, reusing existing groups
        /// of that kind by name. Class members are matched to components by physical designator,
        /// ignoring case. Members with no matching component are skipped.
        /// </summary>
        private void AddComponentClassesTypeGroups(
            VariantManagerDocument documentInternal,
            IDocument schDocument,
            IList<IComponent> documentComponents,
            Dictionary<string, Group> netClassMap,
            Dictionary<string, IGroup> netClassGroups)
        {
            // For a repeated physical designator the first component wins, so later components
            // with that designator cannot be reached through a class.
            Dictionary<string, IComponent> designatorToComponent = new Dictionary<string, IComponent>(StringComparer.OrdinalIgnoreCase);
            foreach (IComponent component in documentComponents)
            {
                string designator = component.DM_PhysicalDesignator();
                if (!designatorToComponent.ContainsKey(designator))
                {
                    designatorToComponent.Add(designator, component);
                }
            }

            int componentClassesCount = schDocument.DM_ComponentClassCount();
            for (int iter = 0; iter < componentClassesCount; iter++)
            {
                IComponentClass componentClass = schDocument.DM_ComponentClasses(iter);
                string name = componentClass.DM_Name();
                // Each class name gets one group in the map; a group saved in the document under
                // that identity is reused instead of a new one.
                if (!netClassMap.ContainsKey(name))
                {
                    Group netClassGroup = netClassGroups.ContainsKey(name)
                        ? (Group)netClassGroups[name]
                        : new Group(name, name, GroupKind.ComponentClass);

                    netClassMap.Add(name, netClassGroup);
                }

                int membersCount = componentClass.DM_MemberCount();
                for (int memberIndex = 0; memberIndex < membersCount; memberIndex++)
                {
                    string designator = componentClass.DM_Members(memberIndex);
                    if (designatorToComponent.ContainsKey(designator))
                    {
                        Group netClassGroup = netClassMap[name];
                        IComponent component = designatorToComponent[designator];
                        // The member's logical owner document keys the shared cache, the same
                        // source GetComponents uses for the component list.
                        AddComponentToGroupImpl(documentInternal, netClassGroup, component, component.DM_LogicalOwnerDocument());
                    }
                }
            }
        }

        /// <summary>
        /// Builds one group per sheet symbol on this sheet, holding the components of every child
        /// sheet that has any. An existing group with the symbol's unique id is reused. The
        /// SheetSymbol type is created on first need, and a group is added to it only when it ends
        /// up with components.
        /// </summary>
        private void AddSheetSymbolTypeGroups(
            VariantManagerDocument documentInternal,
            IDictionary<GroupKind, GroupType> groupTypes,
            IDocument schDocument,
            Dictionary<string, IGroup> sheetSymbolGroups,
            Dictionary<string, List<IComponent>> documentsIdToComponentsMap)
        {
            int sheetSymbolCount = schDocument.DM_SheetSymbolCount();
            for (int iter = 0; iter < sheetSymbolCount; iter++)
            {
                ISheetSymbol symbol = schDocument.DM_SheetSymbols(iter);
                Group symbolGroup = sheetSymbolGroups.ContainsKey(symbol.DM_UniqueId())
                        ? (Group)sheetSymbolGroups[symbol.DM_UniqueId()]
                        : new Group(symbol.DM_UniqueId(), symbol.DM_PhysicalDesignator(), GroupKind.SheetSymbol);

                int childCount = symbol.DM_ChildSheetCount();
                for (int childDocIndex = 0; childDocIndex < childCount; childDocIndex++)
                {
                    IDocument childDoc = symbol.DM_ChildSheet(childDocIndex);
                    // Child sheets with no entry or an empty list in the map add nothing to the
                    // symbol's group.
                    if (documentsIdToComponentsMap.ContainsKey(childDoc.DM_DocumentID()) &&
                        documentsIdToComponentsMap[childDoc.DM_DocumentID()].Count > 0)
                    {
                        List<IComponent> components = documentsIdToComponentsMap[childDoc.DM_DocumentID()];
                        if (!groupTypes.ContainsKey(GroupKind.SheetSymbol))
                        {
                            GroupType type = new GroupType(GroupKind.SheetSymbol, Resources.GroupsView_GroupKind_Sheet);
                            groupTypes.Add(type.Kind, type);
                        }
                        // schDocument here is the sheet holding the symbol, so the cache key uses
                        // that sheet's file name for the child sheet's components.
                        AddComponentsToGroup(documentInternal, components, symbolGroup, schDocument);
                    }
                }
                // Checking the type as well covers a symbol whose child sheets all had no
                // components, so no type was created.
                if (groupTypes.ContainsKey(GroupKind.SheetSymbol) && symbolGroup.Components.Count > 0)
                {
                    groupTypes[GroupKind.SheetSymbol].Groups.Add(symbolGroup);
                }
            }
        }

        /// <summary>
        /// Adds a group for this sheet holding its components, with the sheet's file name as
        /// identity and the name without extension as display name. A sheet missing from the map,
        /// or with an empty list, adds nothing.
        /// </summary>
        private void AddDocumentTypeGroups(VariantManagerDocument documentInternal,
            IDictionary<GroupKind, GroupType> groupTypes,
            IDocument schDocument,
            Dictionary<string, IGroup> documentGroups,
            Dictionary<string, List<IComponent>> documentsIdToComponentsMap)
        {
            if (!documentsIdToComponentsMap.ContainsKey(schDocument.DM_DocumentID()))
            {
                return;
            }

            List<IComponent> componentsInDoc = documentsIdToComponentsMap[schDocument.DM_DocumentID()];
            if (componentsInDoc.Count > 0)
            {
                if (!groupTypes.ContainsKey(GroupKind.SchDocument))
                {
                    GroupType type = new GroupType(GroupKind.SchDocument, Resources.GroupsView_GroupKind_Schematic);
                    groupTypes.Add(type.Kind, type);
                }
                GroupType schDocTypeGroup = groupTypes[GroupKind.SchDocument];

                string groupName = Path.GetFileNameWithoutExtension(schDocument.DM_FileName());
                // The lookup uses the full file name, the same value passed first to a new Group,
                // so saved groups are matched by file name.
                Group schDocumentGroup = documentGroups.ContainsKey(schDocument.DM_FileName())
                    ? (Group)documentGroups[schDocument.DM_FileName()]
                    : new Group(schDocument.DM_FileName(), groupName, schDocTypeGroup.Kind);

                // The group is appended to the type each time this runs for the sheet, whether new
                // or reused.
                schDocTypeGroup.Groups.Add(schDocumentGroup);
                AddComponentsToGroup(documentInternal, componentsInDoc, schDocumentGroup, schDocument);
            }
        }

        /// <summary>
        /// Wraps the cached Component for the workspace component in a new VariantComponent and
        /// appends it to the document's component list.
        /// </summary>
        private void AddComponentToDocument(VariantManagerDocument document, IComponent component, IDocument sourceDoc)
        {
            VariantComponent documentComponent = new VariantComponent(AddComponentToDocumentImpl(document, component, sourceDoc));
            document.Components.Add(documentComponent);
        }
    }
}
