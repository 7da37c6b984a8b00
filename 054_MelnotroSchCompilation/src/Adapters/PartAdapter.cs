/*
 * Wraps one schematic part record (an IPartInfo with its hierarchy path, variant and designator
 * data) and serves it through the IDDMPart design-data-model interface used by compilation. The
 * constructor fixes the part's unique-id name and path and joins them into one id. Parameter
 * adapters, implementation adapters and annotation options are built lazily on first use and then
 * cached. The owner document is never stored: each read asks the provider delegate again.
 * Annotation getters and setters all read and write the one cached PartAnnotationOptions object,
 * so a value set through one DM_Set method is what the matching getter later returns. The
 * protected copy constructor gives a new id but shares those caches, the pin list and all state
 * with the source adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.CrashReport;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Utils;
using Melnotro.Sch.SignalCreator.Extensions;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;
using RT_Library;
using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Adapter for one part instance; alternate variant parts are also represented by this class
    /// and report themselves as inferred objects.
    /// </summary>
    public class PartAdapter: BaseAdapter, IDDMPart
    {
        /// <summary>
        /// Created on first read of ModelChanges and null before that; a copied adapter starts with
        /// the same instance or with null.
        /// </summary>
        private ModelChangesAdapter modelChanges;
        /// <summary>
        /// Stays null until SetOwnerComponent is called; nothing in this class sets it on its own.
        /// </summary>
        private ComponentAdapter ownerComponent;

        /// <summary>
        /// Cached result of DefineUniqueId; the two setters below reset it to null and DM_UniqueId
        /// rebuilds it on demand.
        /// </summary>
        private string uniqueId;
        private string uniqueIdName;
        private string uniqueIdPath;
        /// <summary>
        /// Starts at -1 and changes only through SetChannelOffset.
        /// </summary>
        private int channelOffset;

        /// <summary>
        /// Called with the part's schematic id and hierarchy path every time OwnerDocument is read,
        /// so the result can differ from call to call if the provider's answer changes.
        /// </summary>
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider;

        private readonly Lazy<IReadOnlyList<PartParameterAdapter>> partParameterAdapters;
        private readonly Lazy<IReadOnlyList<ImplementationBaseAdapter>> implementations;
        private readonly Lazy<PartAnnotationOptions> annotationOptions;

        /// <summary>
        /// These four hold values pushed in through the DM_Set methods; the footprint GUIDs, when
        /// non-empty, take precedence over the values read from the footprint model, and comment is
        /// a cache filled by DM_Comment.
        /// </summary>
        private string externalPartHandle;
        private string footprintItemGuid;
        private string footprintRevisionGuid;
        private string comment;

        public IPartInfo PartInfo { get; }
        public List<NetItemPinAdapter> Pins { get; }
        public ModelChangesAdapter ModelChanges => modelChanges ?? (modelChanges = new ModelChangesAdapter());
        /// <summary>
        /// Not cached: every access calls the provider delegate.
        /// </summary>
        public DocumentAdapter OwnerDocument => ownerDocumentProvider(PartInfo.Part.GetSchematicId(), PartInfo.HierarchyPath);
        /// <summary>
        /// Created on the first GetLibraryUpdatePartOptions call.
        /// </summary>
        private LibraryUpdatePartOptionsAdapter libraryUpdatePartOptions;

        /// <summary>
        /// Builds the adapter; when pins is null an empty list is used, so Pins is never null.
        /// </summary>
        public PartAdapter(Layer3Id id, IPartInfo partInfo, Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, List<NetItemPinAdapter> pins = null) : base(id)
        {
            PartInfo = partInfo;
            Pins = pins ?? new List<NetItemPinAdapter>();

            // Must be assigned before uniqueIdPath is computed, because that step reads
            // OwnerDocument, which calls this delegate.
            this.ownerDocumentProvider = ownerDocumentProvider;

            uniqueIdName = PartInfo.UniqueId;
            // Parts on a logical document share the fixed path "$$$"; all others use their
            // hierarchy path string.
            uniqueIdPath = OwnerDocument is DocumentLogicalAdapter ? "$$$" : PartInfo.HierarchyPath.GetUniqueIdsPathString(null);
            // For example, path "$$$" and name "ABCD" give the id "$$$\ABCD".
            uniqueId = DefineUniqueId();

            channelOffset = -1;

            // These factories run on first .Value, so they see the owner document and project as
            // they are then, not as they were at construction.
            partParameterAdapters = new Lazy<IReadOnlyList<PartParameterAdapter>>(CollectPartParameterAdapters);
            implementations = new Lazy<IReadOnlyList<ImplementationBaseAdapter>>(CollectImplementations);
            annotationOptions = new Lazy<PartAnnotationOptions>(CollectAnnotationOptions);
        }

        /// <summary>
        /// Copy with a new id: the Lazy holders, the Pins list and the model changes object are the
        /// same instances as the source's, so parameters, implementations and annotation edits made
        /// through either adapter are seen by both.
        /// </summary>
        protected PartAdapter(Layer3Id id, PartAdapter part) : base(id, part)
        {
            PartInfo = part.PartInfo;
            Pins = part.Pins;

            modelChanges = part.modelChanges;
            ownerComponent = part.ownerComponent;

            uniqueId = part.uniqueId;
            uniqueIdName = part.uniqueIdName;
            uniqueIdPath = part.uniqueIdPath;
            channelOffset = part.channelOffset;

            ownerDocumentProvider = part.ownerDocumentProvider;

            partParameterAdapters = part.partParameterAdapters;
            implementations = part.implementations;
            annotationOptions = part.annotationOptions;

            externalPartHandle = part.externalPartHandle;
            footprintItemGuid = part.footprintItemGuid;
            footprintRevisionGuid = part.footprintRevisionGuid;

            comment = part.comment;

            libraryUpdatePartOptions = part.libraryUpdatePartOptions;
        }

        /// <summary>
        /// Sort comparer that keeps alternate parts in ascending variant index order.
        /// </summary>
        public static int Compare(PartAdapter part1, PartAdapter part2)
        {
            return Compare(part1, part2, false);
        }

        /// <summary>
        /// Same order as Compare, except that parts which differ only from the variant index on are
        /// placed in descending variant index order.
        /// </summary>
        public static int CompareWithAlternatePartsInInvertedOrder(PartAdapter part1, PartAdapter part2)
        {
            return Compare(part1, part2, true);
        }

        /// <summary>
        /// Compares key by key and returns at the first difference: base order, calculated
        /// designator, logical designator and owner document name (all alphanumeric), then variant
        /// index, then sheet save index and location. For example, variant indexes 2 and 0 give
        /// steps = 2, which is returned as 2, or as -2 when alternatePartsInInvertedOrder is true.
        /// </summary>
        private static int Compare(PartAdapter part1, PartAdapter part2, bool alternatePartsInInvertedOrder)
        {
            int steps = BaseAdapter.Compare(part1, part2);
            if (steps != 0)
            {
                return steps;
            }

            steps = AlphaNumericComparatorFast.Instance.Compare(part1.DM_CalculatedDesignator(), part2.DM_CalculatedDesignator());
            if (steps != 0)
            {
                return steps;
            }

            steps = AlphaNumericComparatorFast.Instance.Compare(part1.DM_LogicalDesignator(), part2.DM_LogicalDesignator());
            if (steps != 0)
            {
                return steps;
            }

            steps = AlphaNumericComparatorFast.Instance.Compare(part1.DM_OwnerDocumentName(), part2.DM_OwnerDocumentName());
            if (steps != 0)
            {
                return steps;
            }

            steps = part1.PartInfo.ProjectVariantIndex - part2.PartInfo.ProjectVariantIndex;
            if (steps != 0)
            {
                if (alternatePartsInInvertedOrder)
                {
                    return -steps;
                }

                return steps;
            }

            // Operands are swapped (part2 minus part1), so a part with a higher sheet save index
            // sorts first.
            steps = part2.PartInfo.Part.SchData.GetIndexInSheetForSave() - part1.PartInfo.Part.SchData.GetIndexInSheetForSave();
            if (steps != 0)
            {
                return steps;
            }

            // Location is also compared part2 against part1, giving a descending order as the last
            // tie breaker.
            return part2.PartInfo.Part.Location.CompareTo(part1.PartInfo.Part.Location);
        }

        /// <summary>
        /// Builds one ComponentImplementationAdapter per implementation object in the part's
        /// schematic data, adds a static "SCH" sub-project implementation when the part names a
        /// sheet file, and returns the list sorted with ImplementationBaseAdapter.Compare.
        /// </summary>
        protected virtual IReadOnlyList<ImplementationBaseAdapter> CollectImplementations()
        {
            var implementations = new List<ImplementationBaseAdapter>();
            // Passed as a delegate so each implementation resolves the owner document when it
            // needs it, through the same provider as the part.
            Func<IDocument> document = () => OwnerDocument;

            var componentData = PartInfo.Part.SchData;
            var componentDataCount = componentData.Count();
            foreach (var schDataObject in Layer1Utils.GetObjects<ISchDataImplementation>(componentDataCount, i => componentData.GetAt(i)))
            {
                implementations.Add(new ComponentImplementationAdapter(Layer3Id.Create(), schDataObject, this, document));
            }

            var modelFileName = componentData.GetSheetPartFileName();
            // An empty file name or an asterisk means no sub-project, so no static implementation
            // is added.
            if (!string.IsNullOrEmpty(modelFileName) && !modelFileName.IsAsterisk())
            {
                var adapter = new ComponentStaticImplementationAdapter(Layer3Id.Create(), this, document)
                {
                    Description = "Sub-Project",
                    ModelName = modelFileName,
                    ModelType = "SCH",
                    PortMap = string.Empty
                };
                // The parameter is named after the sheet-symbol object kind and holds the target
                // file name of the part's schematic data.
                var sheetSymbolPathParameterName = BasicTypes.GetWorkspaceObjectIdEnumAsString(TWorkspaceObjectId.eSheetSymbol);
                adapter.DM_AddParameterBase(sheetSymbolPathParameterName, componentData.GetTargetFileName());
                
                implementations.Add(adapter);
            }

            implementations.Sort(ImplementationBaseAdapter.Compare);
            return implementations;
        }

        /// <summary>
        /// Creates one adapter per part parameter, visiting them in alphanumeric name order, then
        /// sorts the result with ParameterAdapter.Compare.
        /// </summary>
        private IReadOnlyList<PartParameterAdapter> CollectPartParameterAdapters()
        {
            var partParameterAdapters = new List<PartParameterAdapter>();
            foreach (var parameter in PartInfo.GetParameters().Values.OrderBy(param => param.Name, AlphaNumericComparatorFast.Instance))
            {
                var parameterName = parameter.Name;
                // A directive parameter is skipped when an adapter with the same name and value
                // was already added, so repeated directive pairs appear once; repeated
                // non-directive parameters are all kept.
                if (ParameterUtils.IsDirectiveParameterName(parameterName) &&
                    partParameterAdapters.Any(param => param.AreSameByNameValue(parameterName, parameter.Value)))
                {
                    continue;
                }

                var parameterAdapter = new PartParameterAdapter(Layer3Id.Create(), parameter, this, ownerDocumentProvider);
                partParameterAdapters.Add(parameterAdapter);
            }

            partParameterAdapters.Sort(ParameterAdapter.Compare);
            return partParameterAdapters;
        }

        /// <summary>
        /// Decides whether the part has a designator annotation record and whether its designator
        /// is locked.
        /// </summary>
        private PartAnnotationOptions CollectAnnotationOptions()
        {
            var document = OwnerDocument;
            // On a logical document no annotation record is looked up; the lock comes straight
            // from the part's schematic data.
            if (document is DocumentLogicalAdapter)
            {
                return new PartAnnotationOptions
                       {
                           HasDesignatorRecord = false,
                           DesignatorLocked = PartInfo.Part.SchData.GetDesignatorLocked()
                       };
            }

            var project = document?.Project;
            var annotations = project?.Annotations;
            // The lookup uses the unique-id name, both the current and the obsolete hierarchy path
            // strings, the schematic id and the project hierarchies; a null document, project or
            // annotations object skips the lookup.
            if (annotations != null && annotations.TryGetDesignatorAnnotationData(uniqueIdName, PartInfo.HierarchyPath.GetUniqueIdsPathString(), PartInfo.HierarchyPath.GetObsoleteUniqueIdsPathString(), PartInfo.Part.GetSchematicId(), project.ProjectHierarchies, out DesignatorAnnotationData designatorAnnotationData))
            {
                return new PartAnnotationOptions
                       {
                           HasDesignatorRecord = true,
                           DesignatorLocked = designatorAnnotationData.PhysicalDesignatorLocked
                       };
            }

            // Without a matching record the part is reported as unrecorded and unlocked.
            return new PartAnnotationOptions
                   {
                       HasDesignatorRecord = false,
                       DesignatorLocked = false
                   };
        }

        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.ePart;
        }

        public void AddPin(NetItemPinAdapter pin)
        {
            Pins.Add(pin);
        }

        public virtual ComponentAdapter GetOwnerComponent()
        {
            return ownerComponent;
        }

        public virtual void SetOwnerComponent(ComponentAdapter ownerComponentToSet)
        {
            ownerComponent = ownerComponentToSet;
        }

        public LibraryUpdatePartOptionsAdapter GetLibraryUpdatePartOptions()
        {
            return libraryUpdatePartOptions ?? (libraryUpdatePartOptions = new LibraryUpdatePartOptionsAdapter());
        }

        /// <summary>
        /// Gives the Comment parameter's Value, or null when there is no such parameter; unlike
        /// GetComment it never returns an empty string for a missing parameter and never falls back
        /// to the raw value.
        /// </summary>
        public string GetSimpleCalculatedString()
        {
            return PartInfo.GetParameter("Comment")?.Value;
        }

        private string DefineUniqueId()
        {
            return $"{uniqueIdPath}\\{uniqueIdName}";
        }

        /// <summary>
        /// Returns an empty string when there is no Comment parameter; when the evaluated value is
        /// empty but the raw value is an asterisk, the asterisk raw value is returned so it is not
        /// lost.
        /// </summary>
        private string GetComment()
        {
            var commentParameter = PartInfo.GetParameter("Comment");
            if (commentParameter != null)
            {
                if (commentParameter.Value.Length == 0 && commentParameter.RawValue.IsAsterisk())
                {
                    return commentParameter.RawValue;
                }

                return commentParameter.Value;
            }

            return string.Empty;
        }

        public PartAnnotationOptions GetAnnotationOptions()
        {
            return annotationOptions.Value;
        }

        /// <summary>
        /// Indexes into the sorted parameter list; an out-of-range index throws from the list
        /// indexer.
        /// </summary>
        public override IParameter DM_Parameters(int argIndex)
        {
            return partParameterAdapters.Value[argIndex];
        }

        public override int DM_ParameterCount()
        {
            return partParameterAdapters.Value.Count;
        }

        /// <summary>
        /// Alternate variant parts report themselves as inferred objects.
        /// </summary>
        public override bool DM_IsInferredObject()
        {
            return PartInfo.IsAlternatePart;
        }

        public override int DM_LocationX()
        {
            return PartInfo.Part.Location.X;
        }

        public override int DM_LocationY()
        {
            return PartInfo.Part.Location.Y;
        }

        public override string DM_LongDescriptorString()
        {
            return ObjectsDescriptorsUtils.GetPartDescriptor(DM_FullPhysicalDesignator(), DM_LogicalDesignator(), false, 1);
        }

        public override string DM_ShortDescriptorString()
        {
            return DM_FullPhysicalDesignatorForDisplay();
        }

        public override string DM_PrimaryCrossProbeString()
        {
            return DM_LogicalDesignator();
        }

        public override string DM_SecondaryCrossProbeString()
        {
            return DM_PartID().ToString();
        }

        public override IDocument DM_OwnerDocument()
        {
            return OwnerDocument;
        }

        /// <summary>
        /// Accepts only this class's own parameter adapters and throws for anything else.
        /// Non-formula values are returned unchanged; formula values are evaluated against the
        /// part's other parameters before the parameter's Value is read and returned.
        /// </summary>
        public override string DM_CalculateParameterValue(IParameter argParameter)
        {
            if (!(argParameter is PartParameterAdapter parameterAdapter))
            {
                throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_CalculateParameterValue), this);
            }

            var parameter = parameterAdapter.Parameter;
            if (ParameterUtils.IsFormulaString(parameter.Value))
            {
                var project = OwnerDocument.Project;
                var projectData = project.ProjectData;

                var parametersProvider = new ParametersProvider(GetObjectId(), projectData);

                // The evaluated parameter goes in first with AddOrUpdate, and the rest use TryAdd,
                // so a parameter with the same name from the list cannot replace it.
                parametersProvider.AddOrUpdate(parameter.Name, parameter);
                foreach (var parameterAdapter1 in partParameterAdapters.Value)
                {
                    var parameter1 = parameterAdapter1.Parameter;
                    parametersProvider.TryAdd(parameter1.Name, new ParameterInfo(parameter1));
                }

                var annotations = project.Annotations;
                var processOptions = project.ProjectOptions;

                // First() throws when the part has no sub-parts; the variant name is the alternate
                // part's variant description, or "[No Variations]" for a part without one.
                var defaultPhysicalValues = new Dictionary<string, string>
                                            {
                                                { "CurrentFootprint", PartInfo.GetSubParts().First().Footprint },
                                                { "VariantName", PartInfo.GetSubParts().First() is AlternatePartInfo alternatePart ? alternatePart.ProjectVariant.Description : "[No Variations]" }
                                            };

                // The fast evaluator is tried first; the full evaluator, which also takes the
                // schematic, hierarchy path, options, annotations and variant, runs only when the
                // fast path returns false.
                if (ParameterUtils.IsFormulaString(parameter.Value) && !FormulaEvaluatorUtils.EvaluateFast(parametersProvider))
                {
                    FormulaEvaluatorUtils.Evaluate(parametersProvider, projectData,
                                                   PartInfo.Part.GetSchematic(projectData), PartInfo.HierarchyPath,
                                                   processOptions, annotations,
                                                   project.OrigProjectProvider, PartInfo.ProjectVariant,
                                                   defaultPhysicalValues);
                }
            }

            return parameter.Value;
        }

        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.ePartClass;
        }

        public override string DM_GetStringParameterValue(string argParameterName)
        {
            return DM_GetParameterByName(argParameterName)?.DM_Value();
        }

        /// <summary>
        /// Name match ignores case and returns the first match in the sorted parameter order, or
        /// null when none matches.
        /// </summary>
        public override IParameter DM_GetParameterByName(string argParameterName)
        {
            return partParameterAdapters.Value.FirstOrDefault(p => string.Equals(p.DM_Name(), argParameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override bool IsValidForComparision()
        {
            return PartInfo.IsValidForComparison();
        }

        /// <summary>
        /// For example, the physical designator "R1" gives the scope "InComponent('R1')".
        /// </summary>
        public override string GetRuleScope()
        {
            return $"InComponent('{DM_PhysicalDesignator()}')";
        }

        public override ISchDataObject GetSourceObject()
        {
            return PartInfo.Part.SchData;
        }

        public virtual INetItem DM_Pins(int index)
        {
            return Pins[index];
        }

        public virtual IComponentImplementation DM_Implementations(int index)
        {
            return implementations.Value[index];
        }

        /// <summary>
        /// Matches the model type ignoring case without checking the current flag, and returns null
        /// when no implementation matches.
        /// </summary>
        private string GetImplementationModelName(string modelType)
        {
            return implementations.Value.FirstOrDefault(i => string.Equals(modelType, i.DM_ModelType(), StringComparison.OrdinalIgnoreCase))?.DM_ModelName();
        }

        /// <summary>
        /// Unlike GetImplementationModelName, only implementations marked current are considered.
        /// </summary>
        public IComponentImplementation DM_CurrentImplementation(string modelType)
        {
            return implementations.Value.FirstOrDefault(i => i.DM_IsCurrent() && string.Equals(modelType, i.DM_ModelType(), StringComparison.OrdinalIgnoreCase));
        }

        public virtual int DM_PinCount()
        {
            return Pins.Count;
        }

        public virtual int DM_ImplementationCount()
        {
            return implementations.Value.Count;
        }

        public int DM_DesignatorLocationX()
        {
            return PartInfo.GetDesignatorLocation().X;
        }

        public int DM_DesignatorLocationY()
        {
            return PartInfo.GetDesignatorLocation().Y;
        }

        /// <summary>
        /// The reference, center and first-pin coordinates, layer, rotation and height below are
        /// fixed values and do not depend on the part.
        /// </summary>
        public int DM_ReferenceLocationX()
        {
            return 0;
        }

        public int DM_ReferenceLocationY()
        {
            return 0;
        }

        public int DM_CenterLocationX()
        {
            return 0;
        }

        public int DM_CenterLocationY()
        {
            return 0;
        }

        public int DM_FirstPinLocationX()
        {
            return 0;
        }

        public int DM_FirstPinLocationY()
        {
            return 0;
        }

        public string DM_Layer()
        {
            return "None";
        }

        public double DM_Rotation()
        {
            return 0.0;
        }

        public string DM_Footprint()
        {
            return PartInfo.Footprint;
        }

        /// <summary>
        /// Filled on the first call; later changes to the Comment parameter are not reflected.
        /// </summary>
        public string DM_Comment()
        {
            return comment ?? (comment = GetComment());
        }

        public string DM_SubProject()
        {
            return GetImplementationModelName("SCH");
        }

        public string DM_ChildVHDLEntity()
        {
            return GetImplementationModelName("VHDL");
        }

        /// <summary>
        /// DM_PhysicalDesignator, DM_AssignedDesignator and DM_CalculatedDesignator all return the
        /// component-level physical designator; the Full variants return part-level designators.
        /// </summary>
        public string DM_PhysicalDesignator()
        {
            return PartInfo.FullDesignatorInfo.ComponentPhysicalDesignator;
        }

        public string DM_FullPhysicalDesignator()
        {
            return PartInfo.FullDesignatorInfo.PartPhysicalDesignator;
        }

        public string DM_FullLogicalDesignator()
        {
            return PartInfo.FullDesignatorInfo.PartLogicalDesignator;
        }

        public string DM_FullPhysicalDesignatorForDisplay()
        {
            return PartInfo.FullDesignatorInfo.PartPhysicalDesignatorForDisplay;
        }

        public string DM_FullLogicalDesignatorForDisplay()
        {
            return PartInfo.FullDesignatorInfo.PartLogicalDesignatorForDisplay;
        }

        public IDocument DM_ChildProjectSheet()
        {
            return null;
        }

        public int DM_InstanceCount()
        {
            return 0;
        }

        public string DM_LogicalDesignator()
        {
            return PartInfo.FullDesignatorInfo.ComponentLogicalDesignator;
        }

        public string DM_AssignedDesignator()
        {
            return PartInfo.FullDesignatorInfo.ComponentPhysicalDesignator;
        }

        public string DM_CalculatedDesignator()
        {
            return PartInfo.FullDesignatorInfo.ComponentPhysicalDesignator;
        }

        /// <summary>
        /// Rebuilds the joined id after SetUniqueIdName or SetUniqueIdPath has cleared it.
        /// </summary>
        public string DM_UniqueId()
        {
            return uniqueId ?? (uniqueId = DefineUniqueId());
        }

        public string DM_UniqueIdName()
        {
            return uniqueIdName;
        }

        public string DM_UniqueIdPath()
        {
            return uniqueIdPath;
        }

        public string DM_PartType()
        {
            return DM_Comment();
        }

        public string DM_LibraryReference()
        {
            return PartInfo.GetLibraryReference();
        }

        public string DM_ConfiguratorName()
        {
            // The parameter name comes from the system parameter name table, and the value found
            // (or null) is passed through UDMUtils.GetValueToReturn.
            var configuratorNameParameterName = Consts.cSystemParameterNames[TSystemParameterKind.ePCBParamConfigName];
            var value = DM_GetParameterByName(configuratorNameParameterName)?.DM_Value();
            return UDMUtils.GetValueToReturn(value);
        }

        public string DM_ConfigurationParameters()
        {
            var configurationParametersParameterName = Consts.cSystemParameterNames[TSystemParameterKind.ePCBParamConfigList];
            var value = DM_GetParameterByName(configurationParametersParameterName)?.DM_Value();
            return UDMUtils.GetValueToReturn(value);
        }

        public string DM_SourceLibraryName()
        {
            return PartInfo.GetSourceLibraryName();
        }

        public string DM_SourceUniqueId()
        {
            return null;
        }

        public string DM_SourceHierarchicalPath()
        {
            return null;
        }

        public string DM_SourceDesignator()
        {
            return null;
        }

        public string DM_Description()
        {
            return PartInfo.Part.SchData.GetComponentDescription();
        }

        public virtual int DM_PartID()
        {
            return PartInfo.Part.CurrentPartId;
        }

        public byte DM_DisplayMode()
        {
            return PartInfo.Part.DisplayMode;
        }

        public int DM_MaxPartCount()
        {
            return PartInfo.Part.GetPartsCount();
        }

        public IDocument DM_LogicalOwnerDocument()
        {
            return OwnerDocument;
        }

        public virtual int DM_ChannelOffset()
        {
            return channelOffset;
        }

        public bool DM_DesignatorLocked()
        {
            return annotationOptions.Value.DesignatorLocked;
        }

        public bool DM_PartIdLocked()
        {
            return PartInfo.Part.SchData.GetPartIdLocked();
        }

        public TComponentKind DM_ComponentKind()
        {
            return PartInfo.Part.SchData.GetComponentKind();
        }

        public string DM_NewDesignator()
        {
            return annotationOptions.Value.NewDesignator;
        }

        /// <summary>
        /// An old part id that was never set is reported as 0.
        /// </summary>
        public int DM_OldPartId()
        {
            return annotationOptions.Value.OldPartId ?? 0;
        }

        public void DM_SetOldPartId(int oldPartId)
        {
            annotationOptions.Value.OldPartId = oldPartId;
        }

        public virtual int DM_NewPartId()
        {
            // A new part id that was never set falls back to the current part id.
            return annotationOptions.Value.NewPartId ?? DM_PartID();
        }

        public void DM_SetNewPartId(int newPartId)
        {
            annotationOptions.Value.NewPartId = newPartId;
        }

        public int DM_Height()
        {
            return 0;
        }

        /// <summary>
        /// Not supported on this adapter and always throws; subclasses may override it.
        /// </summary>
        public virtual void DM_AddConfigurationParameters()
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_AddConfigurationParameters), this);
        }

        public void DM_SetExternalPartHandle(string pcbComponentHandle)
        {
            externalPartHandle = pcbComponentHandle;
        }

        /// <summary>
        /// The count is computed by PartAdapterUtils from this part and its pin list, so it can
        /// differ from DM_PinCount.
        /// </summary>
        public virtual int DM_AllPinCount()
        {
            return PartAdapterUtils.GetAllPinCount(this, Pins);
        }

        /// <summary>
        /// Replication is not supported and always throws.
        /// </summary>
        public IPart DM_Replicate(IDMObject document)
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_Replicate), this);
        }

        public void DM_SetFootprintItemGUID(string value)
        {
            footprintItemGuid = value;
        }

        public void DM_SetFootprintRevisionGUID(string value)
        {
            footprintRevisionGuid = value;
        }

        public string DM_ExternalPartHandle()
        {
            return externalPartHandle;
        }

        public string DM_DatabaseTableName()
        {
            return PartInfo.Part.SchData.GetDatabaseTableName();
        }

        public TLibIdentifierKind DM_LibIdentifierKind()
        {
            return PartInfo.GetLibIdentifierKind();
        }

        public string DM_LibraryIdentifier()
        {
            return PartInfo.GetLibraryIdentifier();
        }

        public string DM_DesignItemID()
        {
            return PartInfo.GetDesignItemId();
        }

        public string DM_SymbolReference()
        {
            return PartInfo.GetSymbolReference();
        }

        public bool DM_UseLibraryName()
        {
            return PartInfo.GetUseLibraryName();
        }

        public bool DM_UseDBTableName()
        {
            return PartInfo.GetUseDbTableName();
        }

        public string DM_NewPhysicalDesignator()
        {
            return annotationOptions.Value.NewPhysicalDesignator;
        }

        public bool DM_NewHasDesignatorRecord()
        {
            return annotationOptions.Value.NewHasDesignatorRecord;
        }

        public void DM_SetNewPhysicalDesignator(string value)
        {
            annotationOptions.Value.NewPhysicalDesignator = value;
        }

        public void DM_SetNewHasDesignatorRecord(bool value)
        {
            annotationOptions.Value.NewHasDesignatorRecord = value;
        }

        public void DM_SetNewDesignatorLocked(bool value)
        {
            annotationOptions.Value.NewDesignatorLocked = value;
        }

        public string DM_VaultGUID()
        {
            return PartInfo.GetVaultGuid();
        }

        public string DM_ItemGUID()
        {
            return PartInfo.GetItemGuid();
        }

        public string DM_RevisionGUID()
        {
            return PartInfo.GetRevisionGuid();
        }

        private bool ImplementationIsOfType(IComponentImplementation implementation, string type)
        {
            return implementation.DM_IsCurrent() && string.Equals(implementation.DM_ModelType(), type, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Searches current implementations for a "PCBLIB" model first and only then for a
        /// "PCADLib" one; the result is null when neither exists or when the match is not a
        /// ComponentImplementationAdapter.
        /// </summary>
        public ComponentImplementationAdapter GetFootprintModel()
        {
            return (implementations.Value.FirstOrDefault(i => ImplementationIsOfType(i, "PCBLIB")) ??
                    implementations.Value.FirstOrDefault(i => ImplementationIsOfType(i, "PCADLib"))) as ComponentImplementationAdapter;
        }

        /// <summary>
        /// A non-empty value set through DM_SetFootprintItemGUID wins; otherwise the footprint
        /// model's item GUID is used, or null when there is no model.
        /// </summary>
        public string DM_FootprintItemGUID()
        {
            if (!string.IsNullOrEmpty(footprintItemGuid))
            {
                return footprintItemGuid;
            }

            return GetFootprintModel()?.GetModelItemGUID();
        }

        /// <summary>
        /// Same rule as DM_FootprintItemGUID, applied to the revision GUID.
        /// </summary>
        public string DM_FootprintRevisionGUID()
        {
            if (!string.IsNullOrEmpty(footprintRevisionGuid))
            {
                return footprintRevisionGuid;
            }

            return GetFootprintModel()?.GetModelRevisionGUID();
        }

        public virtual string DM_VariationUniqueID()
        {
            return null;
        }

        public bool DM_IsGenericComponent()
        {
            return PartInfo.Part.IsGenericComponent();
        }

        public IDDMComponent OwnerComponent()
        {
            return GetOwnerComponent();
        }

        /// <summary>
        /// Clearing uniqueId forces DM_UniqueId to join the new name with the current path on its
        /// next call.
        /// </summary>
        public void SetUniqueIdName(string value)
        {
            uniqueId = null;
            uniqueIdName = value;
        }

        /// <summary>
        /// Clears the cached id for the same reason as SetUniqueIdName.
        /// </summary>
        public void SetUniqueIdPath(string value)
        {
            uniqueId = null;
            uniqueIdPath = value;
        }

        public void SetChannelOffset(int value)
        {
            channelOffset = value;
        }

        public DocumentPhysicalAdapter GetOwnerDocumentPhysical()
        {
            return OwnerDocument as DocumentPhysicalAdapter;
        }

        /// <summary>
        /// Null becomes an empty string, and the value is written both to the part itself and to
        /// its designator info so both report the same logical designator.
        /// </summary>
        public void SetLogicalDesignator(string value)
        {
            value = value ?? string.Empty;
            PartInfo.Part.SetDesignator(value);
            PartInfo.FullDesignatorInfo.SetLogicalDesignator(value);
        }

        public void SetNewDesignator(string value)
        {
            annotationOptions.Value.NewDesignator = value;
        }

        public void SetPartIdLocked(bool value)
        {
            PartInfo.Part.SchData.SetPartIdLocked(value);
        }

        public bool GetNewDesignatorLocked()
        {
            return annotationOptions.Value.NewDesignatorLocked;
        }

        /// <summary>
        /// Changes only the cached annotation options; the schematic data's own lock flag is
        /// untouched.
        /// </summary>
        public void SetDesignatorLocked(bool value)
        {
            annotationOptions.Value.DesignatorLocked = value;
        }
        
        /// <summary>
        /// Null becomes an empty string before it is stored as the physical designator.
        /// </summary>
        public void SetCalculatedDesignator(string designator)
        {
            PartInfo.FullDesignatorInfo.SetPhysicalDesignator(designator ?? string.Empty, true);
        }
    }
}
