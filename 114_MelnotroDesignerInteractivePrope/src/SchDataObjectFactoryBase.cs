/*
 * Turns schematic primitives and interactive processes from the host application into data
 * objects, and writes edited copies back. The constructor indexes every resolved IDataObject by
 * its ObjectId into one of two tables. The Create methods look up a key there and build the mapped
 * type through reflection, passing the source object and a shared helper. Primitive lookups pass a
 * deprecation check first, then CreateDataObject, which adjusts the key for special kinds of
 * component. ApplyChangesFromDataObject restores the original from its copy between robot messages
 * while drawing is suspended, using a server interface cached in a static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Properties;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH
{
    /// <summary>
    /// One instance serves both factory interfaces; the two type tables are filled only in the
    /// constructor and only read afterwards.
    /// </summary>
    public class SchDataObjectFactoryBase : IDataObjectFactory, IDialogDataObjectFactory
    {
        /// <summary>
        /// Sch interface to communication with an application.
        /// </summary>
        private static Rt_Schematic.ISch_ServerInterface schIntf;
        /// <summary>
        /// Shared by all factory instances; it is set on the first SendRobotMessage call and never
        /// cleared by this class.
        /// </summary>
        protected static Rt_Schematic.ISch_ServerInterface SchIntf
        {
            get { return schIntf; }
            private set { schIntf = value; }
        }

        #region Fields

        // List of registered types of data objects.
        private readonly Dictionary<int, Type> dataObjectRegisteredTypes = new Dictionary<int, Type>();

        /// <summary>
        /// Maps an interactive process id to the data object type built for it; it is filled from
        /// IDataObjects whose external object type is ExternalProcess, with no domain check, unlike
        /// the primitive table.
        /// </summary>
        private readonly Dictionary<int, Type> processRegisteredTypes = new Dictionary<int, Type>();

        /// <summary>
        /// Used to resolve the data object samples at construction, and to satisfy imports on
        /// process data objects and on the helper.
        /// </summary>
        private readonly IComponentCompositionService componentCompositionService;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SchDataObjectFactoryBase(IComponentCompositionService componentCompositionService)
        {
            this.componentCompositionService = componentCompositionService;
            // Search in domain for types that implement IDataObject interface.
            var dataObjectTypes = componentCompositionService.ResolveAll<IDataObject>().Where(t => t.GetType().IsAbstract == false);
            // Each resolved instance serves only as a sample: its ObjectId becomes the key, and
            // its runtime type is stored for later construction. Dictionary.Add throws
            // ArgumentException if two SCH objects or two process objects report the same
            // ObjectId, which fails the whole constructor.
            foreach (IDataObject dataObject in dataObjectTypes) // All types which implement IDataObject.
            {
                ExternalObjectType objectType = dataObject.GetExternalObjectType();
                switch (objectType)
                {
                    case ExternalObjectType.ExternalObjectFromEDP:
                        DataObjectDomain domain = dataObject.GetDomain();
                        // Objects from other domains are skipped, so their ids stay unsupported by
                        // this factory.
                        if (domain == DataObjectDomain.SCH)
                        {
                            dataObjectRegisteredTypes.Add(dataObject.ObjectId, dataObject.GetType());
                        }
                        break;
                    case ExternalObjectType.ExternalProcess:
                        processRegisteredTypes.Add(dataObject.ObjectId, dataObject.GetType());
                        break;
                    // Any other external object type is ignored and never becomes creatable here.
                    default:
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns null when the argument is not an interactive process, when its process id has no
        /// registered type, or when the built instance is not a BaseDataObject. The registered type
        /// needs a public constructor taking the process and the helper, or
        /// Activator.CreateInstance throws.
        /// </summary>
        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            IDataObject dataObject = null;
            var process = externalProcess as RT_InteractiveProcess.IInteractiveProcess;
            if (process != null)
            {
                // The process id is used directly as the key, without the offsets that
                // CreateDataObject applies to primitives.
                int internalId = (int)process.GetState_ProcessId();

                if (processRegisteredTypes.ContainsKey(internalId))
                {
                    dataObject = Activator.CreateInstance(processRegisteredTypes[internalId], new object[] { externalProcess, DataObjectHelper }) as BaseDataObject;
                }
                else
                {
                    // Process is unsupported by EDP.
                    return null;
                }
            }
            if (dataObject != null)
            {
                // Imports are satisfied only after construction, so the data object's constructor
                // cannot rely on its imported members.
                componentCompositionService.SatisfyImportsOnce(dataObject);
            }
            return dataObject;
        }

        /// <summary>
        /// The method creates a data object for an external object.
        /// </summary>
        /// <param name="externalObject">An external object</param>
        /// <returns>The Data object for the external object.</returns>
        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            IDataObject dataObject = null;

            Rt_Schematic.ISch_BasicContainer schPrim;

            // Primitives are checked for deprecation before the lookup, so a deprecated kind
            // yields a DeprecatedDataObject carrying the resource text even if a type is
            // registered for its id.
            if ((schPrim = externalObject as Rt_Schematic.ISch_BasicContainer) != null)
            {
                Rt_Schematic.TObjectId internalId = schPrim.GetState_ObjectId();
                string description;
                if (IsPrimitiveDeprecated(schPrim, internalId, out description))
                {
                    return new DeprecatedDataObject(description, null);
                }

                // CreateDataObject returns true when no type matches, so true here means
                // unsupported, and the caller gets null instead of a data object.
                bool unsupported = CreateDataObject(schPrim, (int)internalId, ref dataObject);
                if (unsupported)
                {
                    // Primitive is unsupported by EDP.
                    return null;
                }
            }
            else
            {
                // Check for a primitive with attached information (comment).
                Rt_Comments.Interfaces.IIppSupportingCommentObject PrimWIAttachedInfo;

                // Objects that are not schematic primitives but support comments supply their own
                // data object; anything else falls through and returns null.
                if ((PrimWIAttachedInfo = externalObject as Rt_Comments.Interfaces.IIppSupportingCommentObject) != null)
                {
                    return PrimWIAttachedInfo.GetDataObject() as IDataObject;
                }
            }
            return dataObject;
        }

        /// <summary>
        /// The method creates a data object for an external copy of an object.
        /// </summary>
        /// <param name="externalObject">An external object</param>
        /// <returns>The Data object for the external copy of an object.</returns>
        public IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject)
        {
            IDataObject dataObject = null;

            SCHInterfaces.IBasicContainer schPrim;
            // The argument is a replicated copy. Its original is recovered through
            // I_Replicate_SetOriginal, and the data object is built on the original, not on the
            // copy. Without an original, the method returns null.
            if ((schPrim = externalObject as SCHInterfaces.IBasicContainer) != null)
            {
                var originalObject = schPrim.I_Replicate_SetOriginal() as Rt_Schematic.ISch_BasicContainer;
                if (originalObject == null)
                {
                    return null;
                }
                var internalId = (int)originalObject.GetState_ObjectId();
                string description;
                if (!IsPrimitiveDeprecated(originalObject, (Rt_Schematic.TObjectId)internalId, out description))
                {
                    bool unsupported = CreateDataObject(originalObject, internalId, ref dataObject);
                    if (unsupported)
                    {
                        // Primitive is unsupported by EDP.
                        return null;
                    }
                }
                else
                {
                    return new DeprecatedDataObject(description, null);
                }
            }
            return dataObject;
        }

        /// <summary>
        /// Builds the data object registered for the primitive's key and stores it in result; it
        /// returns true only when no type is registered, leaving result unchanged. The key starts
        /// as the object id and is raised by fixed offsets, so special kinds of the same primitive
        /// map to separate registered types. Example: a component with id N that is generic but not
        /// simulation generic is looked up under N+900; one that is both is looked up under N+1700.
        /// </summary>
        private bool CreateDataObject(Rt_Schematic.ISch_BasicContainer schPrim, int objectId, ref IDataObject result)
        {
            if (schPrim is Rt_Schematic.ISch_Parameter)
            {
                // Parameters are swapped for the object returned by SchParameterHelper before
                // wrapping; the key still comes from the id passed in.
                schPrim = SchParameterHelper.GetSafeParameterObject(schPrim as Rt_Schematic.ISch_Parameter);
            }

            Rt_Schematic.ISch_Voltage schVoltage = schPrim as Rt_Schematic.ISch_Voltage;

            // Voltage components are keyed at id+1000, apart from other voltage primitives.
            if (schVoltage != null && schVoltage.GetState_IsVoltageComponent())
            {
                objectId += 1000;
            }

            // to distinguish sim component from others const will be used
            bool isVariantComponent = false;
            Rt_Schematic.ISch_Component schComponent = schPrim as Rt_Schematic.ISch_Component;
            if (schComponent != null)
            {
                if (IsSimulationGenericComponent(schComponent))
                {
                    objectId += 800;
                }

                if (schComponent.IsGenericComponent())
                {
                    objectId += 900;
                }

                SCHInterfaces.ISchComponent sch_component = schComponent as SCHInterfaces.ISchComponent;
                if (sch_component != null)
                {
                    SCHInterfaces.ISchComponent variantComponent = sch_component.GetState_VariantComponent();
                    // A variant counts only when the flag is set and the variant object exists.
                    // The data object then wraps the variant component, while the key computed
                    // above still comes from the original component.
                    isVariantComponent = sch_component.GetState_HasVariantComponent() && variantComponent != null;
                    // if component is variant then substitute it with parent
                    if (isVariantComponent)
                    {
                        schPrim = (Rt_Schematic.ISch_BasicContainer)variantComponent;
                    }
                }
            }

            if (dataObjectRegisteredTypes.ContainsKey(objectId))
            {
                // If the created instance is not a BaseDataObject, result becomes null, and the
                // method still returns false.
                result = Activator.CreateInstance(dataObjectRegisteredTypes[objectId], new object[] { schPrim, DataObjectHelper }) as BaseDataObject;
            }
            else
            {
                return true;
            }
            if (isVariantComponent)
            {
                // The variant flag is set only on SchComponentDataObject results; other types get
                // the substituted primitive with no flag.
                var sch_comp = result as SchComponentDataObject;
                sch_comp?.SetIsVariantComponent();
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the component exposes a parameter named
        /// SimulationGenericComponent whose text is True in any letter case. It returns false when
        /// the component is not an ISchComponent or has no such parameter.
        /// </summary>
        private bool IsSimulationGenericComponent(Rt_Schematic.ISch_Component component)
        {
            SCHInterfaces.ISchComponent sch_component = component as SCHInterfaces.ISchComponent;
            SCHInterfaces.ISchParameter isSimulationGenericComponentParam = sch_component?.GetState_ParameterByName("SimulationGenericComponent");
            return isSimulationGenericComponentParam != null && string.Equals(isSimulationGenericComponentParam.GetState_Text(), "True", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes the edited copy back into the original primitive; it does nothing unless both
        /// objects are IBasicContainer and the original is a graphical object. Drawing is
        /// suspended, and import pre and post processing bracket the restore, with robot messages 2
        /// and 3 sent before and after. The finally block re-enables drawing and sends the closing
        /// message even if the action or the restore throws. In that case the exception propagates,
        /// and the simulation source update and document refresh are skipped.
        /// </summary>
        public void ApplyChangesFromDataObject(object originalObject, object newObject, Action action)
        {
            SCHInterfaces.IBasicContainer original;
            if ((original = originalObject as SCHInterfaces.IBasicContainer) != null)
            {
                SCHInterfaces.IBasicContainer copy;
                if ((copy = newObject as SCHInterfaces.IBasicContainer) != null)
                {
                    Rt_Schematic.ISch_GraphicalObject graphicalObject = originalObject as Rt_Schematic.ISch_GraphicalObject;
                    if (graphicalObject == null)
                    {
                        return;
                    }
                    Rt_Schematic.ISch_Document parent = graphicalObject.GetState_OwnerSchDocument();
                    SendRobotMessage(original as Rt_Schematic.ISch_BasicContainer, 2);

                    graphicalObject.SetState_EnableDraw(false);
                    graphicalObject.GraphicallyInvalidate();

                    graphicalObject.PreProcess_Import_FromUser();

                    try
                    {
                        // The caller's action runs before the copy is restored, inside the same
                        // pre and post processing bracket.
                        action?.Invoke();
                        original.I_RestoreFromCopy(copy);
                    }
                    finally
                    {
                        graphicalObject.PostProcess_Import_FromUser();

                        graphicalObject.SetState_EnableDraw(true);
                        graphicalObject.GraphicallyInvalidate();
                        SendRobotMessage(original as Rt_Schematic.ISch_BasicContainer, 3);
                    }

                    // Runs only on success and after drawing is re-enabled, so linked voltage
                    // sources reflect the restored values before the owning document is fully
                    // refreshed.
                    UpdateRelatedSimulationSources(graphicalObject);

                    parent.Notify_FullUpdate();
                }
            }
        }

        /// <summary>
        /// Leaves the original untouched; the copy and the action are ignored.
        /// </summary>
        public void CancelChangesFromDataObject(object originalObject, object newObject, Action action = null)
        {
            // Nothing to do.
        }
        #region Methods

        /// <summary>
        /// Sends a message id for the source primitive through the robot manager of the SCH server
        /// module. The server interface is looked up by name once and cached statically, and the
        /// robot manager is released through ComObjectReleaser after each send.
        /// </summary>
        protected void SendRobotMessage(Rt_Schematic.ISch_BasicContainer source, ushort messageId)
        {
            if (SchIntf == null)
            {
                SchIntf = DXP.GlobalVars.Client.GetServerModuleByName("SCH") as Rt_Schematic.ISch_ServerInterface;
            }
            Rt_Schematic.ISch_RobotManager robotMgr = SchIntf.GetState_RobotManager();
            using (ComObjectReleaser releaser = new ComObjectReleaser(robotMgr))
            {
                robotMgr.SendMessage(source, null, messageId, null);
            }
        }

        /// <summary>
        /// Created on first use and then reused, so every data object built by one factory instance
        /// receives the same helper.
        /// </summary>
        private Common.IEdpDataObjectHelper dataObjectHelper;
        protected IDataObjectHelper DataObjectHelper
        {
            get
            {
                if (dataObjectHelper == null)
                {
                    dataObjectHelper = new EdpDataObjectHelper();
                    componentCompositionService.SatisfyImportsOnce(dataObjectHelper);
                }
                return dataObjectHelper;
            }
        }

        #region Deprecation
        /// <summary>
        /// Returns true with a resource text for primitive kinds treated as deprecated; description
        /// stays null when false is returned. Hyperlinks, pie charts and manual junctions always
        /// qualify. Power objects qualify only in the case checked below, and all other ids return
        /// false.
        /// </summary>
        private bool IsPrimitiveDeprecated(Rt_Schematic.ISch_BasicContainer schPrim, Rt_Schematic.TObjectId objectId, out string description)
        {
            description = null;

            switch (objectId)
            {
                case Rt_Schematic.TObjectId.eHyperlink:
                    description = Resources.HyperlinkText;
                    return true;
                case Rt_Schematic.TObjectId.ePieChart:
                    description = Resources.PieChartText;
                    return true;
                case Rt_Schematic.TObjectId.eManualJunction:
                    description = Resources.ManualJunctionText;
                    return true;
                case Rt_Schematic.TObjectId.ePowerObject:
                    // A power object is deprecated when any parameter at any depth below it is
                    // named Column with text TestVectorIndex; both comparisons are exact and case
                    // sensitive.
                    Rt_Schematic.ISch_Iterator iter = schPrim.SchIterator_Create();
                    try
                    {
                        Rt_Schematic.TObjectSet objSet = new Rt_Schematic.TObjectSet(Rt_Schematic.TObjectId.eParameter);
                        iter.AddFilter_ObjectSet(ref objSet);
                        iter.SetState_IterationDepth(Rt_Schematic.TIterationDepth.eIterateAllLevels);

                        Rt_Schematic.ISch_Parameter param = iter.FirstSchObject() as Rt_Schematic.ISch_Parameter;
                        while (param != null)
                        {
                            // Each parameter is released after its check, including the one that
                            // triggers the early return.
                            using (var releaser = new ComObjectReleaser(param))
                            {
                                string name = param.GetState_Name();
                                string text = param.GetState_Text();
                                if (name == "Column" && text == "TestVectorIndex")
                                {
                                    description = Resources.TestVectorIndexText;
                                    return true;
                                }
                            }
                            param = iter.NextSchObject() as Rt_Schematic.ISch_Parameter;
                        }
                    }
                    finally
                    {
                        // Runs on the early return as well, so the iterator is destroyed on every
                        // exit from the loop.
                        schPrim.SchIterator_Destroy(ref iter);
                    }
                    break;
            }

            return false;
        }
        #endregion
        #region Updating simulation source

        /// <summary>
        /// Only voltage components trigger the update, which refreshes every source sharing this
        /// one's signal name through a static helper on SchVoltageDataObject.
        /// </summary>
        private void UpdateRelatedSimulationSources(Rt_Schematic.ISch_GraphicalObject graphicalObject)
        {
            var schVoltage = graphicalObject as Rt_Schematic.ISch_Voltage;
            if (schVoltage != null && schVoltage.GetState_IsVoltageComponent())
            {
                SchVoltageDataObject.UpdateAllSourcesWithSameSignalName(schVoltage);
            }
        }
        #endregion
        #endregion
    }
}
