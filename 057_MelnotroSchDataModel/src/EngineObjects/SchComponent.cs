using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.EdpUtils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.AlternatePinFunctions;
using Melnotro.Sch.DataModel.EngineObjects.VirtualParameters;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using rt_basic;
using RT_ComponentSearch;
using RT_Library;
using Rt_Schematic;
using RT_SafeInterfaceList;
using RT_SchDataModel;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// A placed component with its parts, display modes, pins, parameters and implementations.
    /// Every primitive child carries the part (0: all parts) and display mode it belongs to; the
    /// designator and comment are field objects that the component owns apart from its children.
    /// </summary>
    public class SchComponent : SchParametrizedGroup, ISch_Component, ISchComponent, ISchVirtualParametersContainer
    {
        /// <summary>
        /// What happens to the comment when a part is updated from its library reference.
        /// </summary>
        public enum UpdateComment
        {
            KeepOldComment,
            CopyNewComment,
            CopyLibraryReference
        }

        private const string ConfigurationParametersName = "ConfigurationParameters";
        private const string ConfiguratorNameParameter = "ConfiguratorName";

        private SchDesignator designator;
        private SchComponentComment comment;
        private bool smartUpdateParams;
        private string sheetPartFileName = string.Empty;
        private readonly List<SchPin> pinsForPart = new List<SchPin>();
        private readonly AlternatePinFunctionHover alternatePinFunctionHover = new AlternatePinFunctionHover();

        public new SchDataComponent DataObject
        {
            get
            {
                return GetDataObject() as SchDataComponent;
            }
        }

        #region -- Create

        protected SchComponent(SchDataComponent dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// Init must run after construction, so instances are expected to come from here rather
        /// than the constructor.
        /// </summary>
        public static SchComponent Create(SchDataComponent dataObject)
        {
            var instance = new SchComponent(dataObject);
            instance.Init();

            return instance;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataComponent);
        }

        /// <summary>
        /// Defaults are applied before the designator and comment are made, so the data defaults
        /// cannot reset them. A component read from a file wraps the designator and comment its
        /// data object holds; a new one makes new ones and hands their data to its data object.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), true, CreatedByDataObject);
            if (CreatedByDataObject)
            {
                designator = SchDesignator.Create(DataObject.GetSchDesignator());
                comment = SchComponentComment.Create(DataObject.GetSchComment());
            }
            else
            {
                designator = SchDesignator.Create(null);
                comment = SchComponentComment.Create(null);
                comment.SetState_Name("Comment");
                DataObject.SetSchDesignator(designator.DataObject);
                DataObject.SetSchComment(comment.DataObject);
            }
            DataObject.SetOwnerContainerForFieldObjects();
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSchComponent;
        }

        public override void GetFieldObjects(ICollection<SchBasicContainer> fieldObjects)
        {
            base.GetFieldObjects(fieldObjects);
            if (designator != null)
            {
                fieldObjects.Add(designator);
            }
            if (comment != null)
            {
                fieldObjects.Add(comment);
            }
        }

        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            if (container is SchComponent schComponent)
            {
                schComponent.smartUpdateParams = smartUpdateParams;
                schComponent.sheetPartFileName = sheetPartFileName;
            }
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key is processed; the result is true if any was.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "LibReference", SetState_LibReference)
                   | ParameterUtils.Process(parameters, "ComponentDescription", SetState_ComponentDescription)
                   | ParameterUtils.Process(parameters, "DesignItemId", SetState_DesignItemId)
                   | ParameterUtils.Process(parameters, "CurrentPartId", SetState_CurrentPartID)
                   | ParameterUtils.Process(parameters, "DisplayMode", delegate(int v) { SetState_DisplayMode((byte)v); })
                   | ParameterUtils.Process(parameters, "ShowHiddenPins", SetState_ShowHiddenPins, GetState_ShowHiddenPins)
                   | ParameterUtils.Process(parameters, "ShowHiddenFields", SetState_ShowHiddenFields, GetState_ShowHiddenFields)
                   | ParameterUtils.Process(parameters, "PinsMoveable", SetState_PinsMoveable, GetState_PinsMoveable);
        }

        #endregion

        #region -- Designator and comment

        public IDesignator GetState_Designator()
        {
            return designator;
        }

        public ISchParameter GetState_Comment()
        {
            return comment;
        }

        public ISch_Designator GetState_SchDesignator()
        {
            return designator;
        }

        public ISch_Parameter GetState_SchComment()
        {
            return comment;
        }

        /// <summary>
        /// The designator of the given part, e.g. "U1A" or "U1.1" for a part of a multi-part
        /// component, plain "U1" otherwise.
        /// </summary>
        public string FullPartDesignator(int partId)
        {
            return CalculatePartDesignator(
                designator,
                DataObject.GetPartCount(),
                partId,
                SchDataPreferences.Instance.GetMultiPartNamingMethod(),
                SchDataPreferences.Instance.GetMultiPartSeparator());
        }

        /// <summary>
        /// The part count includes part 0, so only a count above 2 names the part. The dot
        /// naming method appends the part letters (U1A); the others append the separator and
        /// the part number (U1.1, U1_1).
        /// </summary>
        public static string CalculatePartDesignator(ISchParameter designator, int partCount, int partId, int multiPartNamingMethod, string separator)
        {
            string text = designator?.GetState_Text() ?? string.Empty;
            if (partCount <= 2 || partId < 1)
            {
                return text;
            }
            string partName = SchDataUtils.BuildPartName(partId, multiPartNamingMethod);
            return multiPartNamingMethod == (int)TMultiPartNamingMethod.eMPNameDot
                ? text + partName
                : text + (separator ?? string.Empty) + partName;
        }

        /// <summary>
        /// A comment left empty or "*" shows the library reference instead.
        /// </summary>
        public void SetCommentToLibRefIfNecessary()
        {
            string text = comment.GetState_Text();
            if (string.IsNullOrEmpty(text) || text == "*")
            {
                comment.SetState_Text(GetState_LibReference());
            }
        }

        public override void SetState_xSizeySize()
        {
            base.SetState_xSizeySize();
            designator?.SetState_xSizeySize();
            comment?.SetState_xSizeySize();
        }

        #endregion

        #region -- Parts and display modes

        public int GetState_CurrentPartID()
        {
            return DataObject.GetCurrentPartID();
        }

        /// <summary>
        /// Part ids run from 1 to the part count without part 0; other values are ignored.
        /// </summary>
        public void SetState_CurrentPartID(int value)
        {
            if (value < 1 || value > GetState_PartCountNoPart0())
            {
                return;
            }
            DataObject.SetCurrentPartID(value);
            UpdatePrimitivesAccessibility();
        }

        public int GetState_PartCount()
        {
            return DataObject.GetPartCount();
        }

        public int GetState_PartCountNoPart0()
        {
            return DataObject.GetPartCount() - 1;
        }

        public bool IsMultiPartComponent()
        {
            return GetState_PartCountNoPart0() > 1;
        }

        public byte GetState_DisplayMode()
        {
            return DataObject.GetDisplayMode();
        }

        int ISch_Component.GetState_DisplayMode()
        {
            return GetState_DisplayMode();
        }

        public int GetState_DisplayModeCount()
        {
            return DataObject.GetDisplayModeCount();
        }

        /// <summary>
        /// Modes run from 0 to the mode count less one; other values are ignored.
        /// </summary>
        public void SetState_DisplayMode(byte value)
        {
            if (value >= DataObject.GetDisplayModeCount())
            {
                return;
            }
            DataObject.SetDisplayMode(value);
            UpdatePrimitivesAccessibility();
        }

        void ISch_Component.SetState_DisplayMode(int value)
        {
            SetState_DisplayMode((byte)value);
        }

        /// <summary>
        /// Adds an empty part after the last one and makes it current.
        /// </summary>
        public void AddPart()
        {
            DataObject.SetPartCount(DataObject.GetPartCount() + 1);
            SetState_CurrentPartID(GetState_PartCountNoPart0());
        }

        /// <summary>
        /// Removes the part's primitives and renumbers the parts after it. The last remaining part
        /// cannot be deleted.
        /// </summary>
        public void DeletePart(int partId)
        {
            if (partId < 1 || partId > GetState_PartCountNoPart0() || GetState_PartCountNoPart0() <= 1)
            {
                return;
            }
            foreach (SchGraphicalObject primitive in GetPrimitives())
            {
                int ownerPartId = primitive.GetState_OwnerPartId();
                if (ownerPartId == partId)
                {
                    RemoveAndDestroy(primitive);
                }
                else if (ownerPartId > partId)
                {
                    primitive.SetState_OwnerPartId(ownerPartId - 1);
                }
            }
            DataObject.SetPartCount(DataObject.GetPartCount() - 1);
            if (GetState_CurrentPartID() > GetState_PartCountNoPart0())
            {
                DataObject.SetCurrentPartID(GetState_PartCountNoPart0());
            }
            UpdatePrimitivesAccessibility();
        }

        /// <summary>
        /// Adds a display mode after the last one and makes it current.
        /// </summary>
        public void AddDisplayMode()
        {
            DataObject.SetDisplayModeCount((byte)(DataObject.GetDisplayModeCount() + 1));
            SetState_DisplayMode((byte)(DataObject.GetDisplayModeCount() - 1));
        }

        /// <summary>
        /// Removes the mode's primitives and renumbers the modes after it. The last remaining mode
        /// cannot be deleted.
        /// </summary>
        public void DeleteDisplayMode(byte displayMode)
        {
            if (displayMode >= DataObject.GetDisplayModeCount() || DataObject.GetDisplayModeCount() <= 1)
            {
                return;
            }
            foreach (SchGraphicalObject primitive in GetPrimitives())
            {
                int mode = primitive.GetState_OwnerPartDisplayMode();
                if (mode == displayMode)
                {
                    RemoveAndDestroy(primitive);
                }
                else if (mode > displayMode)
                {
                    primitive.SetState_OwnerPartDisplayMode(mode - 1);
                }
            }
            DataObject.SetDisplayModeCount((byte)(DataObject.GetDisplayModeCount() - 1));
            if (GetState_DisplayMode() >= DataObject.GetDisplayModeCount())
            {
                DataObject.SetDisplayMode((byte)(DataObject.GetDisplayModeCount() - 1));
            }
            UpdatePrimitivesAccessibility();
        }

        /// <summary>
        /// Drops the display modes no primitive uses and renumbers the others; mode 0 always
        /// stays. Bit i of the result is set when the old mode i was kept.
        /// </summary>
        public void PurgeUnusedDisplayModes(IBits keptModes)
        {
            int modeCount = DataObject.GetDisplayModeCount();
            var used = new bool[Math.Max(modeCount, 1)];
            used[0] = true;
            List<SchGraphicalObject> primitives = GetPrimitives();
            foreach (SchGraphicalObject primitive in primitives)
            {
                int mode = primitive.GetState_OwnerPartDisplayMode();
                if (mode >= 0 && mode < used.Length)
                {
                    used[mode] = true;
                }
            }
            var newIndex = new int[used.Length];
            int kept = 0;
            for (int i = 0; i < used.Length; i++)
            {
                newIndex[i] = kept;
                if (used[i])
                {
                    keptModes?.SetBit(i, true);
                    kept++;
                }
            }
            foreach (SchGraphicalObject primitive in primitives)
            {
                int mode = primitive.GetState_OwnerPartDisplayMode();
                if (mode >= 0 && mode < used.Length)
                {
                    primitive.SetState_OwnerPartDisplayMode(newIndex[mode]);
                }
            }
            DataObject.SetDisplayModeCount((byte)kept);
            byte current = GetState_DisplayMode();
            DataObject.SetDisplayMode(current < used.Length && used[current] ? (byte)newIndex[current] : (byte)0);
        }

        /// <summary>
        /// Only the primitives of the current part (or of every part, id 0) in the current display
        /// mode can be reached; parameters, the designator and the comment always can.
        /// </summary>
        public void UpdatePrimitivesAccessibility()
        {
            int partId = GetState_CurrentPartID();
            byte displayMode = GetState_DisplayMode();
            foreach (SchGraphicalObject primitive in GetPrimitives())
            {
                int ownerPartId = primitive.GetState_OwnerPartId();
                primitive.SetState_IsAccessible((ownerPartId == 0 || ownerPartId == partId) && primitive.GetState_OwnerPartDisplayMode() == displayMode);
            }
        }

        /// <summary>
        /// The graphical children that belong to a part: everything but the parameters.
        /// </summary>
        private List<SchGraphicalObject> GetPrimitives()
        {
            var result = new List<SchGraphicalObject>();
            for (int i = 0; i < ObjectsCount(); i++)
            {
                if (GetObject(i) is SchGraphicalObject child && !(child is SchComplexText))
                {
                    result.Add(child);
                }
            }
            return result;
        }

        private void RemoveAndDestroy(SchBasicContainer child)
        {
            RemoveContainedObject(child);
            child.DestroyObject();
        }

        #endregion

        #region -- Fonts

        /// <summary>
        /// Marks the fonts of the component, its designator, comment and every object below it,
        /// so that the font table saved with the document holds them.
        /// </summary>
        public void MarkStyleEntryInStyleTable()
        {
            DataObject.MarkFontEntryInFontTable();
        }

        #endregion

        #region -- Pins

        /// <summary>
        /// Which pin name the pointer is over, and where each pin name was last drawn.
        /// </summary>
        public IAlternatePinFunctionHover GetState_AlternatePinFunctionHover()
        {
            return alternatePinFunctionHover;
        }

        public ISch_Pin[] GetPins()
        {
            return GetChildren<SchPin>().Cast<ISch_Pin>().ToArray();
        }

        /// <summary>
        /// Collects the pins of the part (and of part 0) in the current display mode; they are
        /// then read by index with GetState_Pins_Pin.
        /// </summary>
        public int GetState_PinsForPart_ForCurrentMode_Count(int partId)
        {
            byte displayMode = GetState_DisplayMode();
            pinsForPart.Clear();
            foreach (SchPin pin in GetChildren<SchPin>())
            {
                int ownerPartId = pin.GetState_OwnerPartId();
                if ((ownerPartId == 0 || ownerPartId == partId) && pin.GetState_OwnerPartDisplayMode() == displayMode)
                {
                    pinsForPart.Add(pin);
                }
            }
            return pinsForPart.Count;
        }

        public ISchPin GetState_Pins_Pin(int index)
        {
            return index >= 0 && index < pinsForPart.Count ? pinsForPart[index] : null;
        }

        /// <summary>
        /// The pin of the current part (or of part 0) in the current display mode whose
        /// designator matches, ignoring case; null where none does.
        /// </summary>
        public SchPin GetState_PinByDesignator_ForCurrentMode(string designator)
        {
            int partId = GetState_CurrentPartID();
            byte displayMode = GetState_DisplayMode();
            return GetChildren<SchPin>().FirstOrDefault(pin =>
                (pin.GetState_OwnerPartId() == 0 || pin.GetState_OwnerPartId() == partId) &&
                pin.GetState_OwnerPartDisplayMode() == displayMode &&
                string.Equals(pin.GetState_Designator(), designator, StringComparison.OrdinalIgnoreCase));
        }

        public void AddOrModifyVirtualParameter(ISch_BasicContainer container, string text, uint color, bool isHidden)
        {
            virtualParameterImplementation.AddOrModifyVirtualParameter(container, text, color, isHidden);
        }

        public void ClearVirtualParameter()
        {
            virtualParameterImplementation.ClearVirtualParameter();
        }

        public ISchVirtualParameter GetVirtualParameter()
        {
            return virtualParameterImplementation.GetVirtualParameter();
        }

        private readonly SchVirtualParameterContainerImplementation<SchComponentVirtualParameter> virtualParameterImplementation = new SchVirtualParameterContainerImplementation<SchComponentVirtualParameter>();

        /// <summary>
        /// The pin count of all parts in the current display mode, as last counted by
        /// UpdateAllPinCount; 0 until it has been counted.
        /// </summary>
        public int GetAllPinCountRaw()
        {
            return allPinCount;
        }

        public void UpdateAllPinCount()
        {
            byte displayMode = GetState_DisplayMode();
            allPinCount = GetChildren<SchPin>().Count(pin => pin.GetState_OwnerPartDisplayMode() == displayMode);
        }

        private int allPinCount;

        /// <summary>
        /// A hidden pin without a net of its own connects to the net named like the pin.
        /// </summary>
        public void SetHiddenNetForHiddenPins()
        {
            foreach (SchPin pin in GetChildren<SchPin>())
            {
                if (pin.GetState_IsHidden() && string.IsNullOrEmpty(pin.GetState_HiddenNetName()))
                {
                    pin.SetState_HiddenNetName(pin.GetState_Name());
                }
            }
        }

        private IEnumerable<T> GetChildren<T>()
        {
            for (int i = 0; i < ObjectsCount(); i++)
            {
                if (GetObject(i) is T child)
                {
                    yield return child;
                }
            }
        }

        #endregion

        #region -- Parameters

        /// <summary>
        /// A parameter of the component with the name; the comment and the designator, which are
        /// not children, are found by their names too. Names are compared without regard to case.
        /// </summary>
        public override ISchParameter GetState_ParameterByName(string name)
        {
            ISchParameter parameter = base.GetState_ParameterByName(name);
            if (parameter != null)
            {
                return parameter;
            }
            if (comment != null && string.Equals(comment.GetState_Name(), name, StringComparison.OrdinalIgnoreCase))
            {
                return comment;
            }
            if (designator != null && string.Equals(designator.GetState_Name(), name, StringComparison.OrdinalIgnoreCase))
            {
                return designator;
            }
            return null;
        }

        public ISch_Parameter AddSchParameter()
        {
            return AddParameter() as ISch_Parameter;
        }

        /// <summary>
        /// Applies "Name=Value|..." placement parameters: the comment and designator take their
        /// values, a parameter the component has takes its value, and any other name becomes a
        /// new parameter. The "PlacingFrom..." flags only say where the component comes from.
        /// </summary>
        public void SetState_FromDatabaseParameters(string parameters)
        {
            foreach (KeyValuePair<string, string> pair in ParameterUtils.ParseParametersStateString(parameters))
            {
                if (pair.Key.StartsWith("PlacingFrom", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (string.Equals(pair.Key, "Comment", StringComparison.OrdinalIgnoreCase))
                {
                    comment.SetState_Text(pair.Value);
                }
                else if (string.Equals(pair.Key, "Designator", StringComparison.OrdinalIgnoreCase))
                {
                    designator.SetState_Text(pair.Value);
                }
                else if (GetState_ParameterByName(pair.Key) is ISchParameter parameter)
                {
                    parameter.SetState_Text(pair.Value);
                }
                else
                {
                    AddParameter(TParameterType.eParameterType_String, pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// A component placed from a design library takes the values its placement parameters
        /// give, as one placed from a database does.
        /// </summary>
        public void PrepareForPlacingFromDesignLibrary(string placementParameters)
        {
            SetState_FromDatabaseParameters(placementParameters);
        }

        /// <summary>
        /// A configurable component (one with a configuration list parameter) needs the name of
        /// its configurator; without one, the library reference names it.
        /// </summary>
        public void AddConfiguratorNameIfNecessary()
        {
            if (GetState_ParameterByName(ConfigurationParametersName) != null && GetState_ParameterByName(ConfiguratorNameParameter) == null)
            {
                ISchParameter parameter = AddParameter(TParameterType.eParameterType_String, ConfiguratorNameParameter, GetState_LibReference());
                parameter.SetState_IsHidden(true);
            }
        }

        /// <summary>
        /// Older libraries kept only the library path; the source library name is taken from its
        /// file name.
        /// </summary>
        public void ConvertLibraryData_OldToNew()
        {
            if (string.IsNullOrEmpty(GetState_SourceLibraryName()) && !string.IsNullOrEmpty(GetState_LibraryPath()))
            {
                SetState_SourceLibraryName(System.IO.Path.GetFileName(GetState_LibraryPath()));
                SetState_UseLibraryName(true);
            }
        }

        /// <summary>
        /// Adds the component's own parameters (not the designator and comment) to the list.
        /// </summary>
        public void GetState_AllParameters(ISafeInterfaceList list)
        {
            foreach (SchParameter parameter in GetChildren<SchParameter>())
            {
                list.Add_ISafeInterfaceList(parameter);
            }
        }

        #endregion

        #region -- Implementations

        /// <summary>
        /// The implementation list child; one is added when asked to create it.
        /// </summary>
        private SchImplementationList GetImplementationList(bool create)
        {
            SchImplementationList list = GetChildren<SchImplementationList>().FirstOrDefault();
            if (list == null && create)
            {
                list = SchImplementationList.Create(null);
                AddContainedObject(list);
            }
            return list;
        }

        private IEnumerable<SchImplementation> GetImplementations()
        {
            return GetImplementationList(false)?.GetImplementations() ?? Enumerable.Empty<SchImplementation>();
        }

        public SchImplementation AddImplementation(string modelName, string modelType, string description)
        {
            SchImplementation implementation = SchImplementation.Create(null);
            implementation.SetState_ModelName(modelName);
            implementation.SetState_ModelType(modelType);
            implementation.SetState_Description(description);
            GetImplementationList(true).AddContainedObject(implementation);
            return implementation;
        }

        /// <summary>
        /// A new implementation that belongs to no component until it is added.
        /// </summary>
        public ISch_Implementation GetEmptyImplementation()
        {
            return SchImplementation.Create(null);
        }

        public ISch_Implementation AddSchImplementation()
        {
            return AddImplementation(string.Empty, string.Empty, string.Empty);
        }

        public void AddImplementationToComponent(ISch_Implementation implementation)
        {
            GetImplementationList(true).AddContainedObject(implementation as SchImplementation);
        }

        public void RemoveSchImplementation(ISch_Implementation implementation)
        {
            GetImplementationList(false)?.RemoveContainedObject(implementation as SchImplementation);
        }

        /// <summary>
        /// Model types are compared without regard to case.
        /// </summary>
        public void GetState_ImplementationsByModelType(ISafeInterfaceList list, string modelType)
        {
            foreach (SchImplementation implementation in GetImplementations())
            {
                if (string.Equals(implementation.GetState_ModelType(), modelType, StringComparison.OrdinalIgnoreCase))
                {
                    list.Add_ISafeInterfaceList(implementation);
                }
            }
        }

        public SchImplementation GetState_ImplementationByModelNameAndType(string modelName, string modelType)
        {
            return GetImplementations().FirstOrDefault(i =>
                string.Equals(i.GetState_ModelName(), modelName, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(i.GetState_ModelType(), modelType, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A "Footprint=Name" placement parameter makes the footprint of that name the current one;
        /// without it, or with no such footprint, the current footprint stays.
        /// </summary>
        public void TrySetCurrentFootprintFromParameters(string parameters)
        {
            string footprintName = ParameterUtils.ParseParametersStateString(parameters)
                .FirstOrDefault(pair => string.Equals(pair.Key, "Footprint", StringComparison.OrdinalIgnoreCase)).Value;
            SchImplementation footprint = string.IsNullOrEmpty(footprintName) ? null : GetState_ImplementationByModelNameAndType(footprintName, "PCBLIB");
            if (footprint == null)
            {
                return;
            }
            foreach (SchImplementation implementation in GetImplementations())
            {
                if (string.Equals(implementation.GetState_ModelType(), "PCBLIB", StringComparison.OrdinalIgnoreCase))
                {
                    implementation.SetState_IsCurrent(implementation == footprint);
                }
            }
        }

        /// <summary>
        /// Whether the placement parameters name this parameter.
        /// </summary>
        public bool UserParameterExists(string parameters, string parameterName)
        {
            return ParameterUtils.ParseParametersStateString(parameters).Keys.Any(key => string.Equals(key, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public IImplementation GetState_ImplementationCurrentByModelType(string modelType)
        {
            return GetImplementations().FirstOrDefault(i =>
                i.GetState_IsCurrent() &&
                string.Equals(i.GetState_ModelType(), modelType, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Leaves exactly one current implementation of each model type: the first current one,
        /// or the first of its type when none is current.
        /// </summary>
        public void ValidateImplementationsCurrentState()
        {
            var seenTypes = new Dictionary<string, SchImplementation>(StringComparer.OrdinalIgnoreCase);
            List<SchImplementation> implementations = GetImplementations().ToList();
            foreach (SchImplementation implementation in implementations.Where(i => i.GetState_IsCurrent()))
            {
                string modelType = implementation.GetState_ModelType();
                if (seenTypes.ContainsKey(modelType))
                {
                    implementation.SetState_IsCurrent(false);
                }
                else
                {
                    seenTypes.Add(modelType, implementation);
                }
            }
            foreach (SchImplementation implementation in implementations)
            {
                string modelType = implementation.GetState_ModelType();
                if (!seenTypes.ContainsKey(modelType))
                {
                    implementation.SetState_IsCurrent(true);
                    seenTypes.Add(modelType, implementation);
                }
            }
        }

        /// <summary>
        /// The implementations of a component from an integrated library are locked against
        /// editing, so a library update carries them over as they are.
        /// </summary>
        public void LockImplementationsIfIntegrated()
        {
            if (GetState_LibraryPath().EndsWith(".IntLib", StringComparison.OrdinalIgnoreCase))
            {
                foreach (SchImplementation implementation in GetImplementations())
                {
                    implementation.SetState_IntegratedModel(true);
                }
            }
        }

        /// <summary>
        /// Replaces the target's implementations by copies of this component's.
        /// </summary>
        public void CopyTo_ImplementationsOnly(SchComponent target)
        {
            SchImplementationList targetList = target.GetImplementationList(false);
            if (targetList != null)
            {
                target.RemoveAndDestroy(targetList);
            }
            SchImplementationList list = GetImplementationList(false);
            if (list != null)
            {
                target.AddContainedObject(list.I_Replicate_ForgetOriginal());
            }
        }

        #endregion

        #region -- Updating from the library

        /// <summary>
        /// The component is redrawn before and after an update, so both its old and its new area
        /// are repainted.
        /// </summary>
        public void UpdatePart_PreProcess()
        {
            GraphicallyInvalidate();
        }

        public void UpdatePart_PostProcess()
        {
            UpdatePrimitivesAccessibility();
            SetState_xSizeySize();
            InvalidateBoundsRect(true);
            GraphicallyInvalidate();
        }

        /// <summary>
        /// Replaces the target's primitives (every child but the parameters and implementations)
        /// by copies of this component's, together with the part and display mode counts.
        /// </summary>
        public void CopyTo_PrimitivesOnly(SchComponent target)
        {
            foreach (SchGraphicalObject primitive in target.GetPrimitives())
            {
                target.RemoveAndDestroy(primitive);
            }
            foreach (SchGraphicalObject primitive in GetPrimitives())
            {
                target.AddContainedObject(primitive.I_Replicate_ForgetOriginal());
            }
            target.DataObject.SetPartCount(DataObject.GetPartCount());
            target.DataObject.SetDisplayModeCount(DataObject.GetDisplayModeCount());
            if (target.GetState_CurrentPartID() > target.GetState_PartCountNoPart0())
            {
                target.DataObject.SetCurrentPartID(1);
            }
            if (target.GetState_DisplayMode() >= target.DataObject.GetDisplayModeCount())
            {
                target.DataObject.SetDisplayMode(0);
            }
            target.UpdatePrimitivesAccessibility();
        }

        /// <summary>
        /// Brings the library's parameters into the target: a parameter the target has takes the
        /// library value unless it does not follow the library; a parameter it lacks is added.
        /// Unless locations are kept, an existing parameter also takes the library's place and
        /// look. Parameters only the target has stay.
        /// </summary>
        public void CopyTo_ParametersOnlyForLibUpdate(SchComponent target, IUpdateParameterOptions updateParameterOptions)
        {
            bool keepLocations = updateParameterOptions?.GetPreserveParameterLocations() ?? target.GetState_SmartUpdateParams();
            foreach (SchParameter parameter in GetChildren<SchParameter>())
            {
                if (!(target.GetState_ParameterByName(parameter.GetState_Name()) is SchParameter targetParameter))
                {
                    target.AddContainedObject(parameter.I_Replicate_ForgetOriginal());
                    continue;
                }
                if (!targetParameter.GetState_AllowLibrarySynchronize())
                {
                    continue;
                }
                if (keepLocations)
                {
                    targetParameter.SetState_Text(parameter.GetState_Text());
                }
                else
                {
                    parameter.I_CopyTo_KeepOriginal(targetParameter);
                }
            }
            target.SetState_SmartUpdateParams(true);
        }

        public bool GetState_SmartUpdateParams()
        {
            return smartUpdateParams;
        }

        public void SetState_SmartUpdateParams(bool value)
        {
            smartUpdateParams = value;
        }

        /// <summary>
        /// The vault and item a part was placed from, compared to decide whether a library update
        /// may keep the placed parameters.
        /// </summary>
        public string GetState_SaveVaultGUID()
        {
            return DataObject.GetVaultGUID();
        }

        public string GetState_SaveItemGUID()
        {
            return DataObject.GetItemGUID();
        }

        #endregion

        #region -- Geometry

        protected override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy, bool moveParams, bool moveAutoposParams)
        {
            base.RotateBy90(centerLocation, rotateBy, moveParams, moveAutoposParams);
            DataObject.SetOrientation((TRotationBy90)(((int)DataObject.GetOrientation() + (int)rotateBy) % 4));
        }

        /// <summary>
        /// Mirroring toggles the mirrored flag and leaves the orientation as it is.
        /// </summary>
        protected override void Mirror(TLocation axisLocation, bool moveParams, bool moveAutoposParams)
        {
            base.Mirror(axisLocation, moveParams, moveAutoposParams);
            DataObject.SetIsMirrored(!DataObject.GetIsMirrored());
        }

        public TRotationBy90 GetState_Orientation()
        {
            return DataObject.GetOrientation();
        }

        public void SetState_Orientation(TRotationBy90 value)
        {
            DataObject.SetOrientation(value);
        }

        public bool GetState_IsMirrored()
        {
            return DataObject.GetIsMirrored();
        }

        public void SetState_IsMirrored(bool value)
        {
            DataObject.SetIsMirrored(value);
        }

        #endregion

        #region -- State

        int ISchComponent.GetState_ComponentKind()
        {
            return (int)GetState_ComponentKind();
        }

        public TComponentKind GetState_ComponentKind()
        {
            return DataObject.GetComponentKind();
        }

        public void SetState_ComponentKind(TComponentKind value)
        {
            DataObject.SetComponentKind(value);
        }

        public string GetState_ComponentDescription()
        {
            return DataObject.GetComponentDescription();
        }

        public void SetState_ComponentDescription(string value)
        {
            DataObject.SetComponentDescription(value);
        }

        public string GetState_LibReference()
        {
            return DataObject.GetLibReference();
        }

        public void SetState_LibReference(string value)
        {
            DataObject.SetLibReference(value);
        }

        public string GetState_DesignItemId()
        {
            return DataObject.GetDesignItemId();
        }

        public void SetState_DesignItemId(string value)
        {
            DataObject.SetDesignItemId(value);
        }

        public string GetState_SourceLibraryName()
        {
            return DataObject.GetSourceLibraryName();
        }

        public void SetState_SourceLibraryName(string value)
        {
            DataObject.SetSourceLibraryName(value);
        }

        public string GetState_LibraryPath()
        {
            return DataObject.GetLibraryPath();
        }

        public void SetState_LibraryPath(string value)
        {
            DataObject.SetLibraryPath(value);
        }

        /// <summary>
        /// The library the component is found in: its database table when it uses one, else its
        /// source library.
        /// </summary>
        public string GetState_LibraryIdentifier()
        {
            return GetState_UseDBTableName() && !string.IsNullOrEmpty(GetState_DatabaseTableName())
                ? GetState_DatabaseTableName()
                : GetState_SourceLibraryName();
        }

        /// <summary>
        /// How the library identifier names the library: any library when the component does not
        /// use its library name or has none ("*"), else the kind the identifier itself shows.
        /// </summary>
        public TLibIdentifierKind GetState_LibIdentifierKind()
        {
            string libraryIdentifier = GetState_LibraryIdentifier();
            return !GetState_UseLibraryName() || string.IsNullOrEmpty(libraryIdentifier) || libraryIdentifier == "*"
                ? TLibIdentifierKind.eLI_Any
                : libraryIdentifier.GetLibIdentifierKindFromIdentifier();
        }

        /// <summary>
        /// Opens the vault's generic component search, seeded with this component; Replace tells
        /// whether a component was chosen.
        /// </summary>
        public TChooseComponentResult ChooseFromVault()
        {
            bool replace = ComponentLibraryUtils.ChooseGenericComponentFromVault(this, out TComponentSearchResult componentSearchResult);
            return new TChooseComponentResult { Replace = replace, ComponentSearchResult = componentSearchResult };
        }

        /// <summary>
        /// Points the component at the part chosen in the component search: a managed part by its
        /// vault, item and revision, a library part by its library and design item. A footprint
        /// the choice names becomes the model of the current footprint implementation.
        /// </summary>
        public void ApplyChosenComponent(TComponentSearchResult componentSearchResult)
        {
            string footprintName;
            if (componentSearchResult?.IsManaged == true && componentSearchResult.ManagedComponent != null)
            {
                TManagedComponentRevision managed = componentSearchResult.ManagedComponent;
                SetState_VaultGUID(managed.VaultGUID);
                if (managed.ItemRevision != null)
                {
                    SetState_ItemGUID(managed.ItemRevision.GetItemGUID());
                    SetState_RevisionGUID(managed.ItemRevision.GetGUID());
                    SetState_DesignItemId(managed.ItemRevision.GetHRID());
                    SetState_LibReference(managed.ItemRevision.GetHRID());
                }
                footprintName = managed.FootprintName;
            }
            else if (componentSearchResult?.LibraryComponent != null)
            {
                LibraryComponentIdentifier library = componentSearchResult.LibraryComponent;
                SetState_DesignItemId(library.DesignItemID);
                SetState_LibReference(library.DesignItemID);
                SetState_SourceLibraryName(library.LibraryIdentifier);
                SetState_UseLibraryName(true);
                footprintName = library.FootprintName;
            }
            else
            {
                return;
            }
            if (!string.IsNullOrEmpty(footprintName) && GetState_ImplementationCurrentByModelType("PCBLIB") is SchImplementation footprint)
            {
                footprint.SetState_ModelName(footprintName);
            }
        }

        public string GetState_DatabaseTableName()
        {
            return DataObject.GetDatabaseTableName();
        }

        public void SetState_DatabaseTableName(string value)
        {
            DataObject.SetDatabaseTableName(value);
        }

        public bool GetState_UseLibraryName()
        {
            return DataObject.GetUseLibraryName();
        }

        public void SetState_UseLibraryName(bool value)
        {
            DataObject.SetUseLibraryName(value);
        }

        public bool GetState_UseDBTableName()
        {
            return DataObject.GetUseDBTableName();
        }

        public void SetState_UseDBTableName(bool value)
        {
            DataObject.SetUseDBTableName(value);
        }

        public string GetState_VaultGUID()
        {
            return DataObject.GetVaultGUID();
        }

        public void SetState_VaultGUID(string value)
        {
            DataObject.SetVaultGUID(value);
        }

        public string GetState_ItemGUID()
        {
            return DataObject.GetItemGUID();
        }

        public void SetState_ItemGUID(string value)
        {
            DataObject.SetItemGUID(value);
        }

        public string GetState_RevisionGUID()
        {
            return DataObject.GetRevisionGUID();
        }

        public void SetState_RevisionGUID(string value)
        {
            DataObject.SetRevisionGUID(value);
        }

        public void SetState_SymbolVaultGUID(string value)
        {
            DataObject.SetSymbolVaultGUID(value);
        }

        public void SetState_SymbolItemGUID(string value)
        {
            DataObject.SetSymbolItemGUID(value);
        }

        public void SetState_SymbolRevisionGUID(string value)
        {
            DataObject.SetSymbolRevisionGUID(value);
        }

        public string GetState_SymbolReference()
        {
            return DataObject.GetSymbolReference();
        }

        public void SetState_GenericComponentTemplateGuid(string value)
        {
            DataObject.SetGenericComponentTemplateGuid(value);
        }

        /// <summary>
        /// A generic component stands for a template, not for one library part.
        /// </summary>
        public bool IsGenericComponent()
        {
            return !string.IsNullOrEmpty(DataObject.GetGenericComponentTemplateGuid());
        }

        public string GetState_SheetPartFileName()
        {
            return sheetPartFileName;
        }

        public void SetState_SheetPartFileName(string value)
        {
            sheetPartFileName = value ?? string.Empty;
            DataObject?.SetSheetPartFileName(sheetPartFileName);
        }

        public bool GetState_OverideColors()
        {
            return DataObject.GetOverideColors();
        }

        public void SetState_OverideColors(bool value)
        {
            DataObject.SetOverideColors(value);
        }

        public uint GetState_PinColor()
        {
            return DataObject.GetPinColor();
        }

        public void SetState_PinColor(uint value)
        {
            DataObject.SetPinColor(value);
        }

        public bool GetShowHiddenPins()
        {
            return DataObject.GetShowHiddenPins();
        }

        public bool GetState_ShowHiddenPins()
        {
            return DataObject.GetShowHiddenPins();
        }

        public void SetState_ShowHiddenPins(bool value)
        {
            DataObject.SetShowHiddenPins(value);
        }

        public bool GetState_ShowHiddenFields()
        {
            return DataObject.GetShowHiddenFields();
        }

        public void SetState_ShowHiddenFields(bool value)
        {
            DataObject.SetShowHiddenFields(value);
        }

        public bool GetState_DisplayFieldNames()
        {
            return DataObject.GetDisplayFieldNames();
        }

        public void SetState_DisplayFieldNames(bool value)
        {
            DataObject.SetDisplayFieldNames(value);
        }

        public bool GetState_DesignatorLocked()
        {
            return DataObject.GetDesignatorLocked();
        }

        public void SetState_DesignatorLocked(bool value)
        {
            DataObject.SetDesignatorLocked(value);
        }

        public bool GetState_PartIdLocked()
        {
            return DataObject.GetPartIdLocked();
        }

        public void SetState_PartIdLocked(bool value)
        {
            DataObject.SetPartIdLocked(value);
        }

        public bool GetState_PinsMoveable()
        {
            return DataObject.GetPinsMoveable();
        }

        public void SetState_PinsMoveable(bool value)
        {
            DataObject.SetPinsMoveable(value);
        }

        /// <summary>
        /// A harness component on a layout drawing names the wiring diagram component it stands
        /// for; any other component names none.
        /// </summary>
        public string GetState_WiringDiagramOriginUniqueId()
        {
            return (DataObject as Objects.Harness.SchDataHarnessComponent)?.GetWiringDiagramOriginUniqueId() ?? string.Empty;
        }

        public IProject GetProject()
        {
            return RtSchematicExt.Sch_GetOwnerProject(this);
        }

        /// <summary>
        /// No part of this program assigns variant components; a component has none of its own.
        /// </summary>
        public object GetState_VariantComponent()
        {
            return null;
        }

        public bool GetState_HasVariantComponent()
        {
            return GetState_VariantComponent() != null;
        }

        #endregion
    }
}
