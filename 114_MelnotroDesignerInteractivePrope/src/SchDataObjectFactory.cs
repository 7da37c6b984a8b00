/*
 * Turns schematic primitives, their copies and interactive processes into property data objects,
 * and writes edited copies back onto schematic primitives. The constructor indexes data object and
 * process types by object id. The create methods first screen out deprecated primitives and shift
 * the id for special component and voltage kinds. They then look the id up and build the type
 * through reflection, passing the primitive and the shared helper. Applying changes brackets the
 * restore with paired robot messages and redraw control, caches simulation data before the change
 * and afterwards pushes a changed simulation port map and excluded parts list to the other parts
 * of the same multipart component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Properties;
using Melnotro.Edp.Classes.Utils;
using Melnotro.OptionsPages.Service;
using DXP;
using InteractiveProperties.Providers.SCH.Contracts;
using RT_SafeInterfaceList;
using Rt_Comments.Interfaces;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH
{
    public class SchDataObjectFactory : ISchDataObjectFactory
    {
        /// <summary>
        /// Keyed by ObjectId, including the shifted ids that CreateDataObject computes; the first
        /// type registered for an id is stored here.
        /// </summary>
        private readonly Dictionary<int, Type> dataObjectRegisteredTypes = new Dictionary<int, Type>();

        /// <summary>
        /// Keyed by the id an interactive process reports through GetState_ProcessId; only
        /// CreateDataObjectFromExternalProcess reads it.
        /// </summary>
        private readonly Dictionary<int, Type> processRegisteredTypes = new Dictionary<int, Type>();

        /// <summary>
        /// A second data object of an id already registered: another version of the kind, over
        /// another interface of the primitive (109's splice over a label, beside its harness splice).
        /// </summary>
        private readonly Dictionary<int, Type> otherVersionTypes = new Dictionary<int, Type>();

        /// <summary>
        /// Static, so one resolved SCH server interface is shared by all factory instances;
        /// SendRobotMessage fills it on first use.
        /// </summary>
        protected static ISch_ServerInterface SchIntf { get => schIntf; private set => schIntf = value; }

        private static ISch_ServerInterface schIntf;

        /// <summary>
        /// Passed as the second constructor argument to every data object this factory creates.
        /// </summary>
        private readonly IEdpDataObjectHelper dataObjectHelper;

        // Simulation primitives caching before the change (used to detect changes and update multipart components):
        private string prevSimulationPortMap;

        /// <summary>
        /// Together with prevSimulationPortMap, written by BeforeChangingDataObject and compared in
        /// UpdateRelatedSimulationMultipartComponents during ApplyChangesFromDataObject.
        /// </summary>
        private string prevSimulationExcludedParts;

        public SchDataObjectFactory(IDependencyContainer dependencyContainer, IEdpDataObjectHelper dataObjectHelper)
        {
            this.dataObjectHelper = dataObjectHelper;
            // Data objects outside the Sch domain are skipped, but processes are registered
            // whatever their domain. A data object's ObjectId may come twice (two versions of
            // the kind); a third, or a repeated process id, makes Add throw.
            var registeredTypes = dependencyContainer.ResolveAll<IDataObject>();
            foreach (var dataObject in registeredTypes)
            {
                switch (dataObject.GetExternalObjectType())
                {
                    case ExternalObjectType.DataObject when dataObject.GetDomain() == DataObjectDomain.Sch:
                        (dataObjectRegisteredTypes.ContainsKey(dataObject.ObjectId) ? otherVersionTypes : dataObjectRegisteredTypes).Add(dataObject.ObjectId, dataObject.GetType());
                        break;
                    case ExternalObjectType.Process:
                        processRegisteredTypes.Add(dataObject.ObjectId, dataObject.GetType());
                        break;
                }
            }
        }

        /// <summary>
        /// Creates a data object from the externalProcess.
        /// </summary>
        /// <param name="externalProcess">an interactive process</param>
        /// <returns>new dataObject</returns>
        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            if (externalProcess is RT_InteractiveProcess.IInteractiveProcess interactiveProcess)
            {
                // The process id cast to int is the dictionary key; an unregistered id, or an
                // object that is not an IInteractiveProcess, yields null.
                var classId = (int)interactiveProcess.GetState_ProcessId();
                if (this.processRegisteredTypes.TryGetValue(classId, out var objectType))
                {
                    // The type needs a constructor that accepts (process, helper); a type that
                    // does not derive from BaseDataObject gives null through the as cast.
                    return Activator.CreateInstance(objectType, externalProcess, dataObjectHelper) as BaseDataObject;
                }
            }

            return null;
        }
        /// <summary>
        /// Creates a data object from the extrenalObject.
        /// </summary>
        /// <param name="externalObject">extrenalObject is received from the object.GUID property of the Designer SynchronizationWrapper</param>
        /// <returns>new dataObject</returns>
        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            IDataObject dataObject = null;
            if (externalObject is ISch_BasicContainer schPrim)
            {
                TObjectId objectId = schPrim.GetState_ObjectId();
                // The deprecation check runs on the raw object id before any shifting, so
                // deprecated kinds never reach the registered types.
                if (this.IsPrimitiveDeprecated(schPrim, objectId, out var description))
                {
                    return new DeprecatedDataObject(description, null);
                }
                else if (CreateDataObject(schPrim, (int)objectId, ref dataObject))
                {
                    // True from CreateDataObject means no data object applies, either because no
                    // type is registered for the id or because a reuse block implementation is
                    // skipped.
                    return null;
                }
            }
            else if (externalObject is IIppSupportingCommentObject iccd)
            {
                // Comment objects supply their own data object; a result that is not an
                // IDataObject becomes null.
                return iccd.GetDataObject() as IDataObject;
            }

            return dataObject;
        }

        /// <summary>
        /// Creates a data object from the copy of extrenalObject.
        /// </summary>
        /// <param name="externalObject">extrenalObject is received from the object.GUID property of the Designer SynchronizationWrapper</param>
        /// <returns>new dataObject</returns>
        public IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject)
        {
            IDataObject dataObject = null;
            // From here the path matches CreateDataObjectFromExternalObject, but comment objects
            // are not handled, so any other argument yields null.
            if (externalObject is IBasicContainer basicContainer)
            {
                // The primitive returned by I_Replicate_SetOriginal is what gets wrapped, not the
                // argument itself; if it is not a schematic primitive the result is null.
                if (basicContainer.I_Replicate_SetOriginal() is not ISch_BasicContainer schPrim)
                {
                    return null;
                }

                int objectId = (int)schPrim.GetState_ObjectId();
                if (this.IsPrimitiveDeprecated(schPrim, (TObjectId)objectId, out var description))
                {
                    return new DeprecatedDataObject(description, null);
                }
                else if (CreateDataObject(schPrim, objectId, ref dataObject))
                {
                    return null;
                }
            }

            return dataObject;
        }

        /// <summary>
        /// Creates a new (or returns an already existing) data object.
        /// </summary>
        /// <param name="schPrim">an underlying Melnotro schematic primitive</param>
        /// <param name="objectId">a type of schematic primitive</param>
        /// <param name="result">an existing object, will be modified for technical reasons, is not supposed to be used somehow else in a calling code</param>
        /// <returns>whether modifications are required or not</returns>
        /// <example>
        /// if (CreateDataObject(schPrim, objectId, ref dataObject) == true)
        /// {
        ///    return null;
        /// }
        /// </example>
        private bool CreateDataObject(ISch_BasicContainer schPrim, int objectId, ref IDataObject result)
        {
            // Records that schPrim was swapped for the variant component, so the created component
            // data object can be marked afterwards.
            var isVariantComponent = false;
            if (schPrim is ISch_Parameter parameter)
            {
                // Parameters are replaced by the safe parameter object before construction; their
                // object id stays as it is.
                schPrim = SchParameterHelper.GetSafeParameterObject(parameter);
            }
            else if (schPrim is ISch_Voltage voltage && voltage.GetState_IsVoltageComponent())
            {
                // Voltage components get their own id range: the lookup uses the primitive's id
                // plus 1000.
                objectId += 1000;
            }
            else if (schPrim is ISch_Component schComponent)
            {
                if (IsSimulationGenericComponent(schComponent))
                {
                    objectId += 800;
                }

                // The two component shifts add up, so a component that is both simulation generic
                // and generic is looked up at its id plus 1700 (800 + 900).
                if (schComponent.IsGenericComponent())
                {
                    objectId += 900;
                }

                if (schComponent is ISchComponent sourceComponent)
                {
                    var variantComponent = sourceComponent.GetState_VariantComponent();
                    isVariantComponent = sourceComponent.GetState_HasVariantComponent() && variantComponent != null;
                    if (isVariantComponent)
                    {
                        // The data object is built over the variant component, while the lookup id
                        // is still the one computed from the placed component.
                        schPrim = (ISch_BasicContainer)variantComponent;
                    }
                }
            }
            else if (schPrim is ISch_ReuseBlockImplementation && !NewWorkflowHelper.IsIPPPerformanceImprovementsAvailable())
            {
                // Reuse block implementations get no data object unless the
                // performance-improvement workflow is available.
                return true;
            }

            if (this.dataObjectRegisteredTypes.TryGetValue(objectId, out var objectType))
            {
                // Of two versions of a kind, the one whose constructor takes this primitive.
                if (this.otherVersionTypes.TryGetValue(objectId, out var otherType)
                    && !objectType.GetConstructors().Any(c => c.GetParameters().Length == 2 && c.GetParameters()[0].ParameterType.IsInstanceOfType(schPrim)))
                {
                    objectType = otherType;
                }

                // Activator picks the constructor at runtime from (schPrim, helper); a type not
                // deriving from BaseDataObject leaves result null, and the caller then returns
                // that null.
                result = Activator.CreateInstance(objectType, schPrim, dataObjectHelper) as BaseDataObject;
            }
            else
            {
                // No type is registered for the (possibly shifted) id, so the caller returns null.
                return true;
            }

            if (isVariantComponent && result is SchComponentDataObject schComponentDataObject)
            {
                // Applies only when the variant swap happened and the result is a component data
                // object.
                schComponentDataObject.SetIsVariantComponent();
            }

            return false;
        }

        private bool IsSimulationGenericComponent(ISch_Component component)
        {
            // Components that are not ISchComponent, or that lack the parameter, count as not
            // simulation generic.
            var simulationGenericComponentParameter = (component as ISchComponent)?.GetState_ParameterByName("SimulationGenericComponent");

            // The text is compared ignoring case, so "True", "true" and "TRUE" all qualify, while
            // "1" or "Yes" do not.
            return simulationGenericComponentParameter is not null &&
                string.Equals(simulationGenericComponentParameter.GetState_Text(), "True", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Applies changes to the original object from the new object.
        /// </summary>
        /// <param name="originalObject">a final updated object</param>
        /// <param name="newObject">an object with new properties applied</param>
        public void ApplyChangesFromDataObject(object originalObject, object newObject, Action action)
        {
            // Both objects must be IBasicContainer; a reuse block implementation is applied only
            // when it is inside a container, and every other primitive passes this test.
            if (originalObject is IBasicContainer schOriginalObject && newObject is IBasicContainer schNewObject && (schOriginalObject.GetState_IsInContainer() || schOriginalObject is not ISchReuseBlockImplementation))
            {
                // Only graphical objects are updated; otherwise nothing happens, and no robot
                // messages are sent.
                if (originalObject is not ISch_GraphicalObject schGraphicalObject)
                {
                    return;
                }

                // The document is read before the change so that Notify_FullUpdate can be called
                // on it after the restore.
                var originalSchDocument = schGraphicalObject.GetState_OwnerSchDocument();
                // Caches the simulation port map and excluded parts before the restore, for the
                // comparison made in AfterChangingDataObject.
                this.BeforeChangingDataObject(schOriginalObject);
                // Message 2 goes out before the change and message 3 after it; the latter sits in
                // the finally block, so the pair stays matched even if the action or the restore
                // throws.
                this.SendRobotMessage(schOriginalObject as ISch_BasicContainer, 2);
                schGraphicalObject.SetState_EnableDraw(false);
                schGraphicalObject.GraphicallyInvalidate();
                schGraphicalObject.PreProcess_Import_FromUser();
                try
                {
                    // The caller's action runs while drawing is disabled and before the restore,
                    // so its effects come before the copy back.
                    action?.Invoke();
                    // Copies the edited state from the new object onto the original.
                    schOriginalObject.I_RestoreFromCopy(schNewObject);
                }
                finally
                {
                    schGraphicalObject.PostProcess_Import_FromUser();
                    schGraphicalObject.SetState_EnableDraw(true);
                    schGraphicalObject.GraphicallyInvalidate();
                    this.SendRobotMessage(schOriginalObject as ISch_BasicContainer, 3);
                }

                // Runs only when the restore succeeded; an exception skips the simulation updates
                // and the full document update.
                this.AfterChangingDataObject(schOriginalObject);

                originalSchDocument.Notify_FullUpdate();
            }
        }

        public void CancelChangesFromDataObject(object originalObject, object newObject, Action action = null)
        {
            // Not implemented
        }

        protected void SendRobotMessage(ISch_BasicContainer source, ushort messageId)
        {
            if (SchIntf == null)
            {
                // Resolved lazily from the client's server modules; if the module is not an
                // ISch_ServerInterface the cast yields null.
                SchIntf = GlobalVars.Client.GetServerModuleByName("SCH") as ISch_ServerInterface;
            }

            var robotManager = SchIntf.GetState_RobotManager();
            // Releases the robot manager COM reference when the method ends, after the message is
            // sent.
            using var schRobotManagerReleaser = new ComObjectReleaser(robotManager);
            robotManager.SendMessage(source, null, messageId, null);
        }

        private bool IsPrimitiveDeprecated(ISch_BasicContainer schPrim, TObjectId objectId, out string description)
        {
            description = null;
            // The first three kinds are always deprecated; a pattern instance is deprecated only
            // when it carries the test vector parameter.
            switch (objectId)
            {
                case TObjectId.eHyperlink:
                    description = Resources.HyperlinkText;
                    break;
                case TObjectId.ePieChart:
                    description = Resources.PieChartText;
                    break;
                case TObjectId.eManualCrossJunction:
                    description = Resources.ManualJunctionText;
                    break;
                case TObjectId.ePatternInst:
                    var iterator = schPrim.SchIterator_Create();
                    try
                    {
                        // Iterates only the parameters directly under the pattern instance, not
                        // nested ones.
                        TObjectSet objectSet = new TObjectSet(TObjectId.eParameter);
                        iterator.AddFilter_ObjectSet(ref objectSet);
                        iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                        var schObject = iterator.FirstSchObject() as ISch_Parameter;

                        while (schObject != null)
                        {
                            using (var schObjectReleaser = new ComObjectReleaser(schObject))
                            {
                                var parameterName = schObject.GetState_Name();
                                var parameterValue = schObject.GetState_Text();
                                // Both the name and the text must match exactly and
                                // case-sensitively; a parameter named "column", for example, is
                                // not matched.
                                if (parameterName == "Column" && parameterValue == "TestVectorIndex")
                                {
                                    description = Resources.TestVectorIndexText;
                                    // Returning inside try still runs the finally, so the iterator
                                    // is destroyed, and the using block releases the parameter.
                                    return true;
                                }
                            }

                            schObject = iterator.NextSchObject() as ISch_Parameter;
                        }
                    }
                    finally
                    {
                        schPrim.SchIterator_Destroy(ref iterator);
                    }

                    return false;
                default:
                    return false;
            }

            // Reached only through the break of the three always-deprecated cases.
            return true;
        }

        private void BeforeChangingDataObject(IBasicContainer primitive)
        {
            if (primitive is not ISch_Component schComponent)
            {
                return;
            }

            // Components without a SIM implementation leave the cached values untouched.
            IImplementation simImplementation = GetSimImplementation(schComponent);
            if (simImplementation == null)
            {
                return;
            }

            this.prevSimulationPortMap = simImplementation.GetState_MapAsString();
            // When the Excluded Parts parameter is absent, null is cached.
            this.prevSimulationExcludedParts = GetExcludedPartsParameter(simImplementation)?.GetState_Text();
        }

        private void AfterChangingDataObject(IBasicContainer primitive)
        {
            // Voltage sources are updated first, then multipart components; each method checks its
            // own primitive kind.
            this.UpdateRelatedSimulationSources(primitive);
            this.UpdateRelatedSimulationMultipartComponents(primitive);
        }

        private void UpdateRelatedSimulationSources(IBasicContainer primitive)
        {
            if (primitive is ISch_Voltage voltage && voltage.GetState_IsVoltageComponent())
            {
                // Only voltage components trigger this static update.
                SchVoltageDataObject.UpdateAllSourcesWithSameSignalName(voltage);
            }
        }

        private void UpdateRelatedSimulationMultipartComponents(IBasicContainer primitive)
        {
            if (primitive is not ISch_Component schComponent || !schComponent.IsMultiPartComponent())
            {
                return;
            }

            IImplementation simImplementation = GetSimImplementation(schComponent);
            if (simImplementation == null)
            {
                return;
            }

            if (schComponent.GetState_OwnerSchDocument() is not ISchDocument schDocument)
            {
                return;
            }

            var portMap = simImplementation.GetState_MapAsString();
            var excludedParts = GetExcludedPartsParameter(simImplementation)?.GetState_Text();
            // If neither the port map nor the excluded parts changed since
            // BeforeChangingDataObject, other parts are left alone; a change in either one pushes
            // both.
            if (portMap == this.prevSimulationPortMap && excludedParts == this.prevSimulationExcludedParts)
            {
                return;
            }

            var primitiveUniqueId = schComponent.GetState_UniqueId();
            var primitiveFullDesignator = schComponent.FullPartDesignator(0);
            var modelName = simImplementation.GetState_ModelName();
            ISafeInterfaceList components = schDocument.GetAllObjectsOfKind(TObjectId.eSchComponent);
            // The count is read once, and the index walks every component of the document.
            for (int count = components.GetCount_ISafeInterfaceList(), index = 0; index < count; index++)
            {
                // Skips entries that are not components, the edited component itself (same unique
                // id) and single-part components.
                if (components.Get_ISafeInterfaceList(index) is not ISch_Component otherComponent ||
                    otherComponent.GetState_UniqueId() == primitiveUniqueId ||
                    !otherComponent.IsMultiPartComponent())
                {
                    continue;
                }

                IImplementation otherSimImplementation = GetSimImplementation(otherComponent);
                // A matching part needs a SIM implementation, the same FullPartDesignator(0) and
                // the same model name, both compared ignoring case; "u1" matches "U1", for
                // example.
                if (otherSimImplementation == null ||
                    !string.Equals(otherComponent.FullPartDesignator(0), primitiveFullDesignator, StringComparison.OrdinalIgnoreCase) ||
                    !string.Equals(otherSimImplementation.GetState_ModelName(), modelName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                this.SendRobotMessage(otherComponent, 2);
                try
                {
                    // The port map is always copied; excluded parts are copied only where the
                    // other part has that parameter.
                    otherSimImplementation.SetState_MapAsString(portMap);

                    SCHInterfaces.ISchParameter excludedPartsParameter = GetExcludedPartsParameter(otherSimImplementation);
                    if (excludedPartsParameter is null)
                    {
                        // The continue still passes through finally, so message 3 follows message
                        // 2 for this component.
                        continue;
                    }
                    
                    // If the edited component has no Excluded Parts parameter, excludedParts is
                    // null and that null is written here.
                    excludedPartsParameter.SetState_Text(excludedParts);
                }
                finally
                {
                    this.SendRobotMessage(otherComponent, 3);
                }
            }
        }

        private IImplementation GetSimImplementation(ISch_Component component)
        {
            // Asks for the current implementation of model type "SIM"; a component that is not an
            // ISchComponent yields null.
            return (component as ISchComponent)?.GetState_ImplementationCurrentByModelType("SIM");
        }

        private SCHInterfaces.ISchParameter GetExcludedPartsParameter(IImplementation implementation)
        {
            // Looks the parameter up by the name "Excluded Parts"; every caller handles a null
            // result.
            return implementation.GetState_ParameterByName("Excluded Parts");
        }
    }
}
