using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Interfaces;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Utils;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Serves as the base adapter class for SCH DDM adapter classes.
    /// </summary>
    public abstract class BaseAdapter : IDDMObject, IDMObject
    {
        /// <summary>
        /// Created lazily by GetParameterChanges and shared by reference with adapters built
        /// through the copy constructor, so changes recorded on one are seen by the other.
        /// </summary>
        private ParameterChangesAdapter parameterChanges;

        /// <summary>
        /// Gets a unique identifier for a compiled object.
        /// </summary>
        public Layer3Id Id { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseAdapter"/> class.
        /// </summary>
        /// <param name="id">If a derived class has no DM related interface, we jump directly to Elec2BaseDataModelGraphicalBase where there is no ID present. So it must be forwarded from derived class.</param>
        protected BaseAdapter(Layer3Id id)
        {
            Id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseAdapter"/> class.
        /// </summary>
        /// <param name="id">If a derived class has no DM related interface, we jump directly to Elec2BaseDataModelGraphicalBase where there is no ID present. So it must be forwarded from derived class.</param>
        /// <param name="objBase">Copies object data from the provided <see cref="BaseAdapter"/> object.</param>
        protected BaseAdapter(Layer3Id id, BaseAdapter objBase)
            : this(id)
        {
            // Shares the same ParameterChangesAdapter instance rather than a copy; a null here
            // stays null until GetParameterChanges first runs on either object.
            parameterChanges = objBase.parameterChanges;
        }

        /// <summary>
        /// Gets <see cref="ParameterChangesAdapter"/> from the <see cref="BaseAdapter"/> object.
        /// </summary>
        public ParameterChangesAdapter GetParameterChanges()
        {
            // Lazy creation on first use; objects that never touch parameter changes never
            // allocate one. Not thread-safe: two concurrent first calls can each create an
            // instance.
            return parameterChanges ?? (parameterChanges = new ParameterChangesAdapter(this));
        }

        /// <summary>
        /// Each concrete adapter reports its own IDMObjectType; bus, channel class and component
        /// class return eBus, eChannelClass and eComponentClass.
        /// </summary>
        internal abstract IDMObjectType ObjectType();

        /// <summary>
        /// Gets a long object description.
        /// </summary>
        /// <returns><c>Non-empty</c> description string.</returns>
        public abstract string DM_LongDescriptorString();

        /// <summary>
        /// Gets the document that owns the object.
        /// </summary>
        /// <returns>The owner document.</returns>
        public abstract IDocument DM_OwnerDocument();

        /// <summary>
        /// Gets the workspace object type Id.
        /// </summary>
        /// <returns>A value from the <see cref="TWorkspaceObjectId"/> enum.</returns>
        public abstract TWorkspaceObjectId DM_ObjectKind();

        /// <summary>
        /// Compares two <see cref="BaseAdapter"/> based objects. If <c>null</c> values were passed, returns 0 if both objects are null, -1 if
        /// the first object is null and the second one is not, and 1 if the first object is not null and the second object is null.
        /// </summary>
        /// <param name="obj1">The first <see cref="BaseAdapter"/> based object to compare.</param>
        /// <param name="obj2">The second <see cref="BaseAdapter"/> based object to compare.</param>
        /// <returns>0 if objects are equal, negative number if the first object is logically less than the second one,
        /// and positive number otherwise.</returns>
        public static int Compare(BaseAdapter obj1, BaseAdapter obj2)
        {
            // Null handling only: when both arguments are non-null this always returns 0, so
            // derived Compare methods must supply the real ordering after calling it.
            if (obj1 == null)
            {
                if (obj2 != null)
                {
                    return -1;
                }
                return 0;
            }
            if (obj2 == null)
            {
                return 1;
            }
            // Both non-null counts as equal here, which lets callers like BusAdapter.Compare fall
            // through to their own keys.
            return 0;
        }
        
        /// <summary>
        /// Compares two <see cref="BaseAdapter"/> objects (file names (first), physical document names (second)).
        /// </summary>
        /// <param name="obj1">The first <see cref="BaseAdapter"/> object.</param>
        /// <param name="obj2">The second <see cref="BaseAdapter"/> object.</param>
        /// <returns>0 if objects are equal, negative number if the first object is logically less than the second one,
        /// and positive number otherwise.</returns>
        protected static int CompareOwnerDocuments(BaseAdapter obj1, BaseAdapter obj2)
        {
            // Either owner document missing makes the pair compare equal, so such objects keep no
            // defined order relative to others.
            var obj1Doc = obj1.DM_OwnerDocument();
            var obj2Doc = obj2.DM_OwnerDocument();
            if (obj1Doc == null || obj2Doc == null)
            {
                return 0;
            }
            // Alphanumeric comparison, so a file name such as "Sheet2" sorts before "Sheet10".
            var result = AlphaNumericComparatorFast.Instance.Compare(obj1Doc.DM_FileName(), obj2Doc.DM_FileName());
            // Physical room name only breaks ties between equal file names.
            return result != 0 ? result : AlphaNumericComparatorFast.Instance.Compare(obj1Doc.DM_PhysicalRoomName(), obj2Doc.DM_PhysicalRoomName());
        }

        /// <summary>
        /// Compares locations of two <see cref="BaseAdapter"/> based objects (x (first), y (second)).
        /// </summary>
        /// <param name="obj1">The first <see cref="BaseAdapter"/> based object to compare.</param>
        /// <param name="obj2">The second <see cref="BaseAdapter"/> based object to compare.</param>
        /// <returns>0 if objects are equal, negative number if the first object is logically less than the second one,
        /// and positive number otherwise.</returns>
        protected static int CompareLocations(BaseAdapter obj1, BaseAdapter obj2)
        {
            // Plain int subtraction; with very large coordinates of opposite sign the difference
            // can overflow and flip the sign of the result.
            var result = obj1.DM_LocationX() - obj2.DM_LocationX();
            // Y is only compared when X is equal; for (10,5) against (10,8) the result is -3.
            return result == 0 ? obj1.DM_LocationY() - obj2.DM_LocationY() : result;
        }

        /// <summary>
        /// Gets an identifier for the <see cref="BaseAdapter"/> object.
        /// </summary>
        /// <returns>The str expresses identifier string.</returns>
        public string IdentifierString()
        {
            // Relies on GetObjectId, so an adapter without a source object yields the identifier
            // for eObj_Undefined unless it overrides GetObjectId.
            return SchematicUtils.TObjectIdToIdentifierString(GetObjectId());
        }

        /// <summary>
        /// Collects parameters from a schematic data container and adds them to a list of <see cref="ParameterAdapter"/> objects.
        /// </summary>
        /// <param name="parameterAdapters">The list of <see cref="ParameterAdapter"/> objects to add collected parameters to.</param>
        /// <param name="ownerObjectType">The object type of an object that owns the parameters.</param>
        /// <param name="parameters">Parameters to collect from.</param>
        /// <param name="projectData">The project data of the project where the part is stored in.</param>
        /// <param name="schematicData">The schematic data of the sheet where the part is placed on.</param>
        /// <param name="hierarchyPath">A path to the part in the project definition hierarchy, representing an instantiation
        /// of the port/sheet entry (<see cref="ISchDataProjectDefinitionHierarchyNamedPort.GetProjectDefinitionHierarchyId"/>).</param>
        /// <param name="projectOptions">Project options.</param>
        /// <param name="annotations">Annotations, stored in the project document.</param>
        /// <param name="origProjectProvider">Original project provider.</param>
        protected void CollectParametersFromSchDataContainer(List<ParameterAdapter> parameterAdapters, TObjectId ownerObjectType,
            IEnumerable<Core.Design.Parameter> parameters, Core.Design.ProjectData projectData,
            Core.Design.SchematicData schematicData, HierarchyPath hierarchyPath, Data.Project.Project.ProjectOptions projectOptions,
            Core.Model.Annotations annotations, Core.Model.IOriginalProjectProvider origProjectProvider)
        {
            // The compilation type picked by GetCompilationType changes how the provider resolves
            // parameters for multichannel versus flat documents.
            var ownerParametersProvider = new ParametersProvider(ownerObjectType, GetCompilationType());
            foreach (var parameter in parameters)
            {
                // TryAdd keeps the first parameter for each name, so a later duplicate name is
                // dropped rather than overwriting it.
                ownerParametersProvider.TryAdd(parameter.Name, new ParameterInfo(parameter, false));
            }

            // Formulas are evaluated in place on the provider's ParameterInfo objects before
            // adapters are created, so the adapters see computed values.
            FormulaEvaluatorUtils.Evaluate(ownerParametersProvider, projectData, schematicData, hierarchyPath, projectOptions,
                annotations, origProjectProvider, null, null);

            foreach (var parameterInfo in ownerParametersProvider.Map.Values)
            {
                // Every parameter gets a freshly created Layer3Id, so repeated collection produces
                // adapters with different ids for the same parameter.
                parameterAdapters.Add(new ParameterAdapter(Layer3Id.Create(), parameterInfo, this, null));
            }
        }

        /// <summary>
        /// Calculates value for a parameter.
        /// </summary>
        /// <param name="parameterToCalc">The parameter to calculate it's value.</param>
        /// <param name="ownerType">A type identifier of an object that owns the parameter.</param>
        /// <param name="ownerParameters">Parameters of the owner object.</param>
        /// <param name="projectData">The project data of the project where the part is stored in.</param>
        /// <param name="schematicData">The schematic data of the sheet where the part is placed on.</param>
        /// <param name="hierarchyPath">A path to the part in the project definition hierarchy, representing an instantiation
        /// of the port/sheet entry (<see cref="ISchDataProjectDefinitionHierarchyNamedPort.GetProjectDefinitionHierarchyId"/>).</param>
        /// <param name="projectOptions">Project options.</param>
        /// <param name="annotations">Annotations, stored in the project document.</param>
        /// <param name="origProjectProvider">Original project provider.</param>
        /// <returns>Parameter value.</returns>
        protected string GetCalculatedParameterValue(IParameter parameterToCalc, TObjectId ownerType, IEnumerable<ParameterAdapter> ownerParameters,
            Core.Design.ProjectData projectData, Core.Design.SchematicData schematicData, HierarchyPath hierarchyPath,
            Data.Project.Project.ProjectOptions projectOptions, Core.Model.Annotations annotations, Core.Model.IOriginalProjectProvider origProjectProvider)
        {
            // Only ParameterAdapter carries the ParameterInfo needed here; any other IParameter
            // implementation is rejected with an exception.
            if (!(parameterToCalc is ParameterAdapter adapter))
            {
                throw Core.Utils.ExceptionUtils.CreateInvalidOperationException(nameof(DM_CalculateParameterValue), this);
            }

            var parameterToCalcInfo = adapter.Parameter;
            var parameterValue = parameterToCalcInfo.Value;
            // Non-formula values are returned unchanged without building a provider or running the
            // evaluator.
            if (ParameterUtils.IsFormulaString(parameterValue))
            {
                // A fresh provider is built on each call so that evaluation does not disturb the
                // owner's cached parameter list.
                var evaluationParameters = new ParametersProvider(ownerType, GetCompilationType());
                // The target is added first with AddOrUpdate so that it wins over a same-named
                // entry from ownerParameters, which TryAdd then skips.
                evaluationParameters.AddOrUpdate(parameterToCalcInfo.Name, parameterToCalcInfo);
                foreach (var ownerParameter in ownerParameters)
                {
                    var ownerParameterInfo = ownerParameter.Parameter;
                    // Siblings are wrapped in new ParameterInfo objects so evaluation writes only
                    // into parameterToCalcInfo and not into the other adapters.
                    evaluationParameters.TryAdd(ownerParameterInfo.Name, new ParameterInfo(ownerParameterInfo));
                }

                FormulaEvaluatorUtils.Evaluate(evaluationParameters, projectData, schematicData, hierarchyPath, projectOptions,
                    annotations, origProjectProvider, null, null);
            }

            // Read after evaluation because Evaluate updates parameterToCalcInfo in place.
            return parameterToCalcInfo.Value;
        }
        
        /// <summary>
        /// Owner documents of type DocumentLogicalAdapter use multichannel compilation; any other
        /// document, including a null one, uses flat.
        /// </summary>
        protected virtual CompilationType GetCompilationType()
        {
            return DM_OwnerDocument() is DocumentLogicalAdapter ? CompilationType.Multichannel : CompilationType.Flat;
        }

        /// <summary>
        /// Gets an adress of an object in the design database.
        /// </summary>
        /// <returns>A handle that identifies an object in Melnotro's design database.</returns>
        public virtual IntPtr DM_ObjectAdress()
        {
            // The handle is derived from the hash of Id, not from a real memory address, so two
            // distinct ids can share the same value.
            return new IntPtr(Id.GetHashCode());
        }

        /// <summary>
        /// Gets an object parameter at the specified position.
        /// </summary>
        /// <param name="index">The position in the object parameters list, from which to retrieve the parameter.</param>
        /// <returns>The object parameter at the specified position</returns>
        public virtual IParameter DM_Parameters(int index)
        {
            // Adapters that report a non-zero DM_ParameterCount must override this, since the base
            // version always throws.
            throw Core.Utils.ExceptionUtils.CreateInvalidOperationException(nameof(DM_Parameters), this);
        }

        /// <summary>
        /// Gets the number of object parameters.
        /// </summary>
        /// <returns>The number of object parameters.</returns>
        public virtual int DM_ParameterCount()
        {
            return 0;
        }

        /// <summary>
        /// Gets a value indicating whether an object is an inferred one.
        /// </summary>
        /// <returns><c>True</c> if the object is inferred and <c>false</c> otherwise.</returns>
        public virtual bool DM_IsInferredObject()
        {
            return false;
        }
        
        /// <summary>
        /// Gets the expanded X-location of an object.
        /// </summary>
        /// <returns>The expanded X-location of an object.</returns>
        public virtual int DM_LocationX()
        {
            // Non-graphical or missing source objects give the sentinel -9999, which
            // DM_LocationString tests for.
            if (GetSourceObject() is ISchDataGraphicalObject graphical)
            {
                return graphical.GetLocation().X;
            }

            return -9999; // CONSTANT_NONEXISTINGCOORD from Core/RT_Locations.h
        }

        /// <summary>
        /// Gets the expanded Y-location of an object.
        /// </summary>
        /// <returns>The expanded Y-location of an object.</returns>
        public virtual int DM_LocationY()
        {
            if (GetSourceObject() is ISchDataGraphicalObject graphical)
            {
                return graphical.GetLocation().Y;
            }

            return -9999; // CONSTANT_NONEXISTINGCOORD from Core/RT_Locations.h
        }

        /// <summary>
        /// <para>Gets the GeneralField of an object.</para>
        /// <para>
        /// In history, there used to be an attribute generalField for Primitive, but samllcap had never used it.
        /// IntLib now has its own implementation. Do not use it in future.</para>
        /// </summary>
        /// <returns>An integer value of the GeneralField.</returns>
        public int DM_GeneralField()
        {
            return 0;
        }

        /// <summary>
        /// Gets the location of an object in a string format.
        /// </summary>
        /// <returns><c>Non-empty</c> object location string. Default format ["10mil","10mil"]</returns>
        public string DM_LocationString()
        {
            // If either coordinate is the -9999 sentinel the result is "Unknown" rather than a
            // partial location.
            var xLocation = DM_LocationX();
            var yLocation = DM_LocationY();

            if (xLocation == -9999 || yLocation == -9999) // Defined as CONSTANT_NONEXISTINGCOORD in Core/RT_Locations.h
            {
                return "Unknown";
            }

            // Only DocumentAdapter exposes a schematic display unit; other owner documents fall
            // back to raw coordinate units such as "100,200".
            if (DM_OwnerDocument() is DocumentAdapter documentAdapter)
            {
                var displayUnit = documentAdapter.Schematic.GetDisplaySystem();
                var xString = UnitConverter.CoordUnitToString(xLocation, displayUnit);
                var yString = UnitConverter.CoordUnitToString(yLocation, displayUnit);
                return xString + "," + yString;
            }

            return $"{xLocation},{yLocation}";
        }

        /// <summary>
        /// [DDM Interface] Gets the bus actual name of an object.
        /// </summary>
        /// <returns><c>Non-empty</c> object actual name string.</returns>
        public virtual string DM_ShortDescriptorString()
        {
            // Default short description matches the long one until a subclass overrides it.
            return DM_LongDescriptorString();
        }

        /// <summary>
        /// [DDM Interface] Gets the short kind descriptor of an object.
        /// </summary>
        /// <returns><c>Non-empty</c> object short kind descriptor.</returns>
        public virtual string DM_ObjectKindString()
        {
            return BasicTypes.GetWorkspaceObjectIdEnumAsString(DM_ObjectKind());
        }
        
        /// <summary>
        /// [DDM Interface] Gets the printable Primary Cross Probing Object Id of an object.
        /// </summary>
        /// <returns><c>Non-empty</c> cross probe object id.</returns>
        public virtual string DM_ObjectKindStringForCrossProbe()
        {
            return DM_ObjectKindString();
        }
        
        /// <summary>
        /// [DDM Interface] Gets the the name/string to be shown in the Browser panel's Cross-Probe column to identify the object.
        /// </summary>
        /// <returns><c>Non-empty</c> cross probe object name.</returns>
        public virtual string DM_PrimaryCrossProbeString()
        {
            // Null by default, so DM_FullCrossProbeString ends with an empty "PrimaryId=" unless a
            // subclass overrides this.
            return null;
        }
        
        /// <summary>
        /// [DDM Interface] Gets the the secondary name/string to be shown in the Browser panel's Cross-Probe column to identify the object.
        /// </summary>
        /// <returns><c>Non-empty</c> secon cross probe object name if possible.</returns>
        public virtual string DM_SecondaryCrossProbeString()
        {
           return null;
        }

        /// <summary>
        /// [DDM Interface] Gets a complete message for the object cross probe.
        /// </summary>
        /// <returns><c>Non-empty</c> full cross probe message.</returns>
        public string DM_FullCrossProbeString()
        {
            // Example result: "ObjectKind=Bus|PrimaryId=D[0..7]", with "|SecondaryId=..." appended
            // only when a secondary string exists.
            var objectKindString = DM_ObjectKindStringForCrossProbe();
            var primaryString = DM_PrimaryCrossProbeString();
            var secondaryString = DM_SecondaryCrossProbeString();
            
            return string.IsNullOrEmpty(secondaryString) ? 
                "ObjectKind=" + objectKindString + "|" + "PrimaryId=" + primaryString : 
                "ObjectKind=" + objectKindString + "|" + "PrimaryId=" + primaryString + "|" + "SecondaryId=" + secondaryString;
        }

        /// <summary>
        /// Gets the index of the image used for an object kind.
        /// </summary>
        /// <returns>Image index.</returns>
        public virtual int DM_ImageIndex()
        {
            var objKind = DM_ObjectKind();
            return BasicTypes.GetImageIndicesForObjects(objKind);
        }

        /// <summary>
        /// Gets the name of an object's owner document.
        /// </summary>
        /// <returns><c>Non-empty</c> owner document name.</returns>
        public virtual string DM_OwnerDocumentName()
        {
            return DM_OwnerDocument()?.DM_FileName();
        }

        /// <summary>
        /// Gets a fully qualified file path of an object's owner document.
        /// </summary>
        /// <returns><c>Non-empty</c> Owner document fullpath.</returns>
        public virtual string DM_OwnerDocumentFullPath()
        {
            return DM_OwnerDocument()?.DM_FullPath();
        }

        /// <summary>
        /// Gets the instance number of the sheet symbol in which an object is residing.
        /// </summary>
        /// <returns>The instance number of the sheet symbol that owns an object.</returns>
        public int DM_CurrentSheetInstanceNumber()
        {
            // With no owner document the instance number is 0.
            return DM_OwnerDocument()?.DM_CurrentInstanceNumber() ?? 0;
        }

        /// <summary>
        /// Indicates whether it is safe for navigation from this object to other objects or not.
        /// </summary>
        /// <returns>A value indicating whether it is safe to navigate from this object to other objects.</returns>
        public bool DM_ValidForNavigation()
        {
            return true;
        }

        /// <summary>
        /// [DDM Interface] Gets net index across the whole design in flattened mode.
        /// </summary>
        /// <returns>An index of the net accross the design. If <c>-1</c>, it means the object is not connected to any net.</returns>
        public virtual int DM_NetIndex_Flat()
        {
            return -1;
        }

        /// <summary>
        /// [DDM Interface] Gets sheet net index. If <c>-1</c>, it means inter sheet connection.
        /// </summary>
        /// <returns>An index of the net in the sheet. If <c>-1</c>, it means the object is not connected to any net in the sheet.</returns>
        public virtual int DM_NetIndex_Sheet()
        {
            return -1;
        }

        /// <summary>
        /// [DDM Interface] Gets subnet index. Subnet means subsheet or subchain.
        /// </summary>
        /// <returns>An index of the net in the subsheet or subchain. If <c>-1</c>, it means the object is not connected to any net in the subsheet,
        /// or it is too trouble to calculate.</returns>
        public virtual int DM_NetIndex_SubNet()
        {
            return -1;
        }
        
        /// <summary>
        /// [DDM Interface] Gets the logical sheet index.
        /// </summary>
        /// <returns>Logical sheet index.</returns>
        public int DM_SheetIndex_Logical()
        {
            return -1;
        }

        /// <summary>
        /// [DDM Interface] Gets the physical sheet index.
        /// </summary>
        /// <returns>Physical sheet index.</returns>
        public int DM_SheetIndex_Physical()
        {
            return -1;
        }

        /// <summary>
        /// [DDM Interface] Gets a handle value of the PCB object to which an SCH object is linked to.
        /// </summary>
        /// <returns>The handle of the PCB object.</returns>
        public IntPtr DM_PCBObjectHandle()
        {
            // Undocumented ActiveVHDL data model method which is actually new in this relase and 
            // was not supposed to exist, but either way, it's here:
            return IntPtr.Zero;
        }

        /// <summary>
        /// [DDM Interface] Gets the handle value linking a PCB object to the SCH object.
        /// </summary>
        /// <returns>The handle of the SCH object.</returns>
        public IntPtr DM_SCHObjectHandle()
        {
            // Undocumented ActiveVHDL data model method which is actually new in this relase and 
            // was not supposed to exist, but either way, it's here:
            return IntPtr.Zero;
        }

        /// <summary>
        /// Gets a unique identifier for the PCB object which is linked to an SCH object.
        /// </summary>
        /// <returns><c>Non-empty</c> handle of the PCB object.</returns>
        public virtual string DM_PcbHandle()
        {
            // Undocumented/unmaintained VHDL data model method which is actually new in this relase and  
            // intended to handle the upcomming VHDL tools, but since what it exposes does not seem to make sense, it will probably never be used:

            // It should contain source PCB handle, but we don't have such attribute! 
            // DM_PCBObjectHandle() also return Zero, so this attribute should not be needed
            return null;
        }

        /// <summary>
        /// Gets a unique identifier for the SCH object to which an PCB object is linked with.
        /// </summary>
        /// <returns><c>Non-empty</c> handle of the SCH object.</returns>
        public virtual string DM_SchHandle()
        {
            // Comment from ActiveVHDL data model - this also seems to be never called:
            // This method is currently not directly supported because it can return only one SCH object.
            // In the case of Channel and Clas when they have links to more than one child object.
            return GetSourceObject()?.GetHandle();
        }

        /// <summary>
        /// [DDM Interface] Provides VHDL entity owner document of the selected object.
        /// </summary>
        /// <returns><c>Non-empty</c> VHDL entity subject to some given reference document.</returns>
        public IVHDLEntity DM_VHDLEntity()
        {
            return null;
        }

        /// <summary>
        /// Gets VCS project object.
        /// </summary>
        /// <returns>VCS project object.</returns>
        public object DM_GetVCSProject()
        {
            throw Core.Utils.ExceptionUtils.CreateInvalidOperationException(nameof(DM_GetVCSProject), this);
        }
        
        /// <summary>
        /// Sets VCS project object.
        /// </summary>
        /// <param name="value">VCS project object value</param>
        public void DM_SetVCSProject(object value)
        {
            throw Core.Utils.ExceptionUtils.CreateInvalidOperationException(nameof(DM_SetVCSProject), this);
        }
        
        /// <summary>
        /// [DDM Interface] Gets an object's formula state.
        /// </summary>
        /// <param name="formula">Parameter value.</param>
        /// <returns>A value indicating whether a parameter value has a formula (see the <see cref="DM_CalculateParameterValue"/> method).</returns>
        public bool DM_IsFormulaString(string formula)
        {
            return ParameterUtils.IsFormulaString(formula);
        }

        /// <summary>
        /// [DDM Interface] Calculates a parameter value.
        /// </summary>
        /// <param name="parameter">A parameter to calculate.</param>
        /// <returns>Calculated value from a parameter.</returns>
        public virtual string DM_CalculateParameterValue(IParameter parameter)
        {
            if (!(parameter is ParameterAdapter parameterAdapter))
            {
                throw Core.Utils.ExceptionUtils.CreateInvalidOperationException(nameof(DM_CalculateParameterValue), this);
            }

            return parameterAdapter.Parameter.Value;
        }
        
        /// <summary>
        /// [DDM Interface] Clears all parameter changes.
        /// </summary>
        public void DM_ParameterChangesClear()
        {
            GetParameterChanges().Clear();
        }
        
        /// <summary>
        /// [DDM Interface] Gets a custom string parameter value.
        /// </summary>
        /// <param name="parameterName">Parameter name.</param>
        /// <returns><c>Non-empty</c> parameter value string.</returns>
        public virtual string DM_GetStringParameterValue(string parameterName)
        {
            return null;
        }

        /// <summary>
        /// [DDM Interface] Gets a string value of the custom parameter at a given name.
        /// </summary>
        /// <param name="parameterName">The name of the custom parameter.</param>
        /// <returns>The custom parameter.</returns>
        public virtual IParameter DM_GetParameterByName(string parameterName)
        {
            return null;
        }

        /// <summary>
        /// [DDM Interface] Adds a new parameter to the list of custom parameters.
        /// </summary>
        /// <param name="name">Parameter attribute name.</param>
        /// <param name="value">Parameter attribute value.</param>
        public virtual void DM_AddParameterBase(string name, string value)
        {
            throw Core.Utils.ExceptionUtils.CreateInvalidOperationException(nameof(DM_AddParameterBase), this);
        }

        /// <summary>
        /// Function should never be called as Cross Probing is only possible from SCH.
        /// It is here to fulfill the DDM Object Interface.
        /// </summary>
        public void DM_DoCrossProbeBase()
        {
            // Important note, DO NOT modify this method to handle crossprobing, 
            // use the TCrossProbeHelper.DoCrossProbeBase located in CrossProbeHelper class!
            throw Core.Utils.ExceptionUtils.CreateInvalidOperationException("Use TCrossProbeHelper.DoCrossProbeBase from CrossProbeHelper instead", this);
        }

        /// <summary>
        /// Queries the object to determine whether the object is a DDMObject interface.
        /// </summary>
        /// <returns>Returns <c>True</c> if this object is a DDMObject interface.</returns>
        public bool DM_IsDDMObject()
        {
            return true;
        }

        /// <summary>
        /// Provides the minimum-aligned rectangle enclosing this graphical object.
        /// <para>
        /// NOTE - This does not include primitives structurally associated with this object such as parameter strings.
        /// For example, for a component, this property will only <br/>
        /// return the enclosing rectangle for the objects that constitute the component, but not the rectangle enclosing the
        /// parameter strings that may be associated with the component.
        /// </para>
        /// </summary>
        /// <returns>The minimum-aligned rectangle enclosing the graphical object.</returns>
        public virtual TRect DM_BoundingRectangle()
        {
            var obj = GetSourceObject() as ISchDataGraphicalObject;
            // A null source object is still passed to the calculator with the primitives excluded;
            // the _Full variant passes true to include parameter strings and similar primitives.
            return BoundingRectangleCalculator.Calculate(obj, false);
        }

        /// <summary>
        /// Provides the minimum-aligned rectangle enclosing this graphical object, including structurally associated
        /// primitives (e.g. parameter strings).
        /// </summary>
        /// <returns>The minimum-aligned rectangle enclosing the graphical object, including structurally
        /// associated primitives.</returns>
        public virtual TRect DM_BoundingRectangle_Full()
        {
            var obj = GetSourceObject() as ISchDataGraphicalObject;
            return BoundingRectangleCalculator.Calculate(obj, true);
        }

        /// <summary>
        /// Provides the minimum-aligned rectangle enclosing this component's designator.
        /// </summary>
        /// <returns>The minimum-aligned rectangle enclosing the component's designator.</returns>
        public TRect DM_BoundingRectangle_Designator()
        {
            // Only component sources have a designator; every other object gets an empty default
            // TRect.
            if (GetSourceObject() is ISchDataComponent compObj)
            {
                return BoundingRectangleCalculator.Calculate(compObj.GetDesignator(), true);
            }

            return new TRect();
        }
        
        /// <summary>
        /// Gets a value indicating whether an object is valid for comparison.
        /// </summary>
        /// <returns><c>True</c> if an object is valid for comparison, otherwise <c>false</c>.</returns>
        public virtual bool IsValidForComparision()
        {
            return true;
        }

        /// <summary>
        /// Gets a member count for the <see cref="BaseAdapter"/>.
        /// </summary>
        /// <returns>The member count of items, returns 0 for unimplemented.</returns>
        public virtual int MemberCount()
        {
            return 0;
        }

        /// <summary>
        /// Gets an object in index from member collections.
        /// </summary>
        /// <param name="value">The index of member in collections.</param>
        /// <returns>Return member DDM Object with provided index value.</returns>
        public virtual IDDMObject GetMemberObject(int value)
        {
            return null;
        }
        
        /// <summary>
        /// Gets the string expression of net rule scope, such as: <c>All</c>, <c>WWWlike</c> etc.
        /// </summary>
        /// <returns><c>All</c> if an object is not a B class DDMObject.</returns>
        /// <see cref="Melnotro.Sch.Compilation.Rules.RuleScopeHelper.IsRuleScopeExpression"/>
        public virtual string GetRuleScope()
        {
            // This accually applies to net rules so other objects just return **All**
            return "All";
        }

        /// <summary>
        /// Implementation of the <see cref="IDDMObject"/>. Gets the source schematic object.
        /// </summary>
        /// <returns>The schematic source object.</returns>
        public virtual ISchDataObject GetSourceObject()
        {
            return null;
        }

        /// <summary>
        /// Implementation of the <see cref="IDDMObject"/>. Gets the <see cref="Rt_Schematic.TObjectId"/> of the contained object.
        /// </summary>
        /// <returns>A value from the <see cref="Rt_Schematic.TObjectId"/> enum.</returns>
        public virtual TObjectId GetObjectId()
        {
            // Some adapters (e.g. ComponentPinAdapter) don't have source object and override this method.
            return GetSourceObject()?.GetObjectID() ?? TObjectId.eObj_Undefined;
        }

        /// <summary>
        /// Sets a new location for the object.
        /// </summary>
        /// <param name="location">New location coordinates.</param>
        public void SetLocation(TLocation location)
        {
            // Silently does nothing when the source object is missing or not graphical.
            if (GetSourceObject() is ISchDataGraphicalObject graphical)
            {
                graphical.SetLocation(location);
            }
        }
    }
}
