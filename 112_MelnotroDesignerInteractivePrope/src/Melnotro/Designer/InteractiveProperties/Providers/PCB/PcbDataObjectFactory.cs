/*
 * Builds property-panel data objects for PCB primitives and interactive processes by mapping each
 * one to an integer type id and instantiating the type registered under that id. The constructor
 * fills two id-to-type tables from the dependency container. The creation methods compute the id
 * with TryGetDataObjectTypeId and construct the type with the subject and the shared helper. Edits
 * run in a fixed order: CreateDataObjectFromCopyOfExternalObject begins modification, then
 * ApplyChangesFromDataObject or CancelChangesFromDataObject ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.OptionsPages.Service;
using InteractiveProcess = RT_InteractiveProcess.IInteractiveProcess;
using PcbObjectId = RT_PCB.TObjectId;
using ViewableObjectID = RT_PCB.TViewableObjectID;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB;

public class PcbDataObjectFactory : IPcbDataObjectFactory
{
    private readonly IPcbDataObjectHelper dataObjectHelper;
    /// <summary>
    /// Keyed by each process data object's ObjectId and matched against the process id in
    /// CreateDataObjectFromExternalProcess.
    /// </summary>
    private readonly Dictionary<int, Type> processRegisteredTypes = new Dictionary<int, Type>();
    /// <summary>
    /// Keyed by the ObjectId of PCB-domain primitive data objects, so these keys must follow the
    /// numbering produced by TryGetDataObjectTypeId.
    /// </summary>
    private readonly Dictionary<int, Type> dataObjectRegisteredTypes = new Dictionary<int, Type>();

    public PcbDataObjectFactory(IDependencyContainer dependencyContainer, IPcbDataObjectHelper dataObjectHelper)
    {
        this.dataObjectHelper = dataObjectHelper;
        // Abstract types are filtered out because the registered types are later instantiated with
        // Activator.
        IEnumerable<IDataObject> enumerable = dependencyContainer.ResolveAll<IDataObject>().Where((IDataObject t) => !t.GetType().IsAbstract);
        foreach (IDataObject item in enumerable)
        {
            // Proxy data objects are never registered, so they can't take the slot of the concrete
            // type for their id.
            if (item is IAccumulateChangesProxyDataObject)
            {
                continue;
            }
            switch (item.GetExternalObjectType())
            {
            case ExternalObjectType.Primitive:
            {
                if (item.GetDomain() == DataObjectDomain.Pcb)
                {
                    // Dictionary.Add throws ArgumentException if two data objects share an
                    // ObjectId, so ids must be unique within each table.
                    dataObjectRegisteredTypes.Add(item.ObjectId, item.GetType());
                }
                break;
            }
            // External object types other than Primitive and Process are not registered.
            case ExternalObjectType.Process:
                processRegisteredTypes.Add(item.ObjectId, item.GetType());
                break;
            }
        }
    }

    private static bool TryGetDataObjectTypeId(RT_PCB.IPCB_Primitive pcbPrim, out int intObjectId)
    {
        PcbObjectId objectId = pcbPrim.GetState_ObjectID();
        // The default id is the object id truncated to a byte, and the cases below replace it or
        // add an offset.
        intObjectId = (byte)objectId;
        ViewableObjectID viewableObjectID = pcbPrim.GetState_ViewableObjectID();
        int viewableId = (int)viewableObjectID;
        switch (objectId)
        {
        // Objects with no object id are keyed by their viewable id plus 1000, so viewable id 5
        // gives 1005.
        case PcbObjectId.eNoObject:
            // Comments stay unsupported unless the performance-improvements check passes.
            if (viewableObjectID == ViewableObjectID.ePCB_ViewableObjectComment && !NewWorkflowHelper.IsIPPPerformanceImprovementsAvailable())
            {
                return false;
            }
            intObjectId = 1000 + viewableId;
            break;
        case PcbObjectId.eDimensionObject:
            intObjectId = ObjectIdOffsets.PcbDimension + viewableId;
            break;
        case PcbObjectId.eEmbeddedBoardObject:
            intObjectId = ObjectIdOffsets.PcbEmbeddedBoard + viewableId;
            break;
        // Library boards get 2000 added, 3D-routed boards get the 3D document offset, and other
        // boards keep the plain id.
        case PcbObjectId.eBoardObject:
            if ((pcbPrim as PCBInterfaces.IPCB_Board2).GetState_IsLibrary())
            {
                intObjectId = intObjectId + 2000;
            }
            else if ((pcbPrim as RT_PCB.IPCB_Board3D).Is3DRouted())
            {
                intObjectId = intObjectId + ObjectIdOffsets.PcbDocument3D;
            }
            break;
        case PcbObjectId.eBoardOutlineObject:
            // An outline is supported only while a bending line is selected, and it then keeps its
            // plain id.
            if ((pcbPrim as RT_PCB.IPCB_BoardOutline)?.GetState_SelectedBendingLine() == null)
            {
                return false;
            }
            break;
        case PcbObjectId.eRegionObject:
            // Board regions get an offset to separate them from other regions, which keep the
            // plain id.
            if (pcbPrim is RT_PCB.IPCB_BoardRegion)
            {
                intObjectId = intObjectId + ObjectIdOffsets.PcbRegion;
            }
            break;
        }
        return true;
    }

    public static bool TryGetDataObjectTypeId(object externalObj, out int intObjectId)
    {
        RT_PCB.IPCB_Primitive obj = externalObj as RT_PCB.IPCB_Primitive;
        if (obj == null)
        {
            // Non-primitives report id 0 and false.
            intObjectId = 0;
            return false;
        }
        return TryGetDataObjectTypeId(obj, out intObjectId);
    }

    public IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject)
    {
        IDataObject result = null;
        RT_PCB.IPCB_Primitive pCB_Primitive = externalObject as RT_PCB.IPCB_Primitive;
        if (pCB_Primitive != null)
        {
            // A true result means the primitive has an id but no registered type, so no data
            // object is returned.
            if (CreateDataObject(pCB_Primitive, pCB_Primitive, ref result))
            {
                return null;
            }
            // Editable objects enter modify mode before the primitive's import pre-processing, and
            // ApplyChangesFromDataObject or CancelChangesFromDataObject must later close that
            // mode.
            if (result != null && result is IPcbModifiable pcbModifiable)
            {
                pcbModifiable.BeginModify();
                (pCB_Primitive as RT_PCB.IPCB_Primitive2).Import_FromUser_PreProcess();
            }
        }
        return result;
    }

    public void SetSettingsToDataObject(IDataObject dataObject, Dictionary<string, string> viewSettings)
    {
        // Only BasePcbDataObject instances take view settings, and other data objects are ignored.
        if (dataObject is BasePcbDataObject basePcbDataObject)
        {
            basePcbDataObject.SetSettings(viewSettings);
        }
    }

    public void ApplyChangesFromDataObject(object originalObject, object newObject, Action action = null)
    {
        // Nothing happens unless the original is a PCB primitive and the new object is modifiable.
        if (!(originalObject is RT_PCB.IPCB_Primitive primitive) || !(newObject is IPcbModifiable pcbModifiable))
        {
            return;
        }
        // Post-processing, EndModify and Invalidate run in finally, so the modify session closes
        // even if the action throws.
        try
        {
            action?.Invoke();
        }
        finally
        {
            (primitive as RT_PCB.IPCB_Primitive2).Import_FromUser_PostProcess();
            pcbModifiable.EndModify();
            pcbModifiable.Invalidate();
        }
    }

    public void CancelChangesFromDataObject(object originalObject, object newObject, Action action = null)
    {
        if (newObject is IPcbModifiable pcbModifiable)
        {
            try
            {
                action?.Invoke();
            }
            finally
            {
                // Cancelling skips the import post-processing and discards the edits through
                // CancelModify.
                pcbModifiable.CancelModify();
                pcbModifiable.Invalidate();
            }
        }
    }

    public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
    {
        if (externalProcess is InteractiveProcess interactiveProcess)
        {
            int key = (int)interactiveProcess.GetState_ProcessId();
            if (processRegisteredTypes.TryGetValue(key, out var value))
            {
                // The registered type needs a constructor taking the process and the helper, and
                // the result is null if the type doesn't derive from BaseDataObject.
                return Activator.CreateInstance(value, externalProcess, dataObjectHelper) as BaseDataObject;
            }
        }
        return null;
    }

    public IDataObject CreateDataObjectFromExternalObject(object externalObject)
    {
        IDataObject result = null;
        RT_PCB.IPCB_Primitive pCB_Primitive = externalObject as RT_PCB.IPCB_Primitive;
        object subject = externalObject;
        // A non-primitive object yields a null primitive, so result stays null.
        if (CreateDataObject(pCB_Primitive, subject, ref result))
        {
            return null;
        }
        return result;
    }

    /// <summary>
    /// Returns true only when the primitive maps to an id with no registered type. Otherwise it
    /// returns false, and result is set only when a type was found and instantiated.
    /// </summary>
    private bool CreateDataObject(RT_PCB.IPCB_Primitive pcbPrim, object subject, ref IDataObject result)
    {
        if (pcbPrim != null)
        {
            if (!TryGetDataObjectTypeId(pcbPrim, out var intObjectId))
            {
                return false;
            }
            if (dataObjectRegisteredTypes.TryGetValue(intObjectId, out var value))
            {
                // The constructor receives the subject and the shared helper, and a type that
                // doesn't derive from BaseDataObject yields null.
                result = Activator.CreateInstance(value, subject, dataObjectHelper) as BaseDataObject;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    public bool IsPrimitiveSupported(object primitive)
    {
        RT_PCB.IPCB_Primitive pCB_Primitive = primitive as RT_PCB.IPCB_Primitive;
        // A primitive whose object address is zero is reported unsupported before any id lookup.
        if (pCB_Primitive == null || pCB_Primitive.I_ObjectAddress() == IntPtr.Zero)
        {
            return false;
        }
        // Uses the same keys that creation uses, so the answer matches the create methods.
        return TryGetDataObjectTypeId(pCB_Primitive, out var key) && dataObjectRegisteredTypes.ContainsKey(key);
    }
}
