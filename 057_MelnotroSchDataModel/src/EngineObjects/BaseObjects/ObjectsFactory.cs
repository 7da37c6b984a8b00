using System;
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Defaults;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class ObjectsFactory : IObjectsFactory
    {
        public static ObjectsFactory Instance { get; } = new();

        public WeakConcurrentDictionary<int, ISch_Document> DocumentsMap { get; } = new();

        private readonly Defaults.Defaults defaults;

        private ObjectsFactory()
        {
            defaults = new Defaults.Defaults();
        }

        /// <summary>
        /// Creates a schematic object with analog ObjectId and ExtendedObjectId, initializes its data buffer with IDataObject data
        /// </summary>
        /// <param name="dataObject"> ldm data object for initializing the buffer </param>
        public ISch_BasicContainer CreateObjectByDataObject(ISchDataObject dataObject, TUnitSystem unitSystem)
        {
            // Objects created from stored data are reset to their default state afterwards, in the
            // given unit system; an object that is not a SchBasicContainer skips that step and is returned as is.
            var result = CreateObject(dataObject.GetObjectID(), dataObject);
            (result as SchBasicContainer)?.SetState_Default(unitSystem, true, true);
            return result;
        }

        /// <summary>
        /// Creates schematic object by appropriate ObjectId and ExtendedObjectId.
        /// if dataObject != null fills the buffer with dataobject data
        /// </summary>
        /// <param name="dataObject"> ldm data object for initializing the buffer </param>
        private ISch_BasicContainer CreateObject(TObjectId objectId, ISchDataObject? dataObject,
            TExtendedObjectId extendedObjectId = 0)
        {
            var result = Defaults.Defaults.CreateObject(objectId, dataObject, extendedObjectId);
            if (result == null)
            {
                // An unknown id fails loudly here, so callers of CreateObjectById and
                // CreateObjectByDataObject never receive null from this path.
                throw new Exception("Invalid ObjectId: " + objectId + " ExtendedObjectId: " + extendedObjectId);
            }

            return result;
        }

        public ISch_Document? GetSchDocumentBySchDocID(int schDocID)
        {
            return DocumentsMap.TryGetValue(schDocID, out var doc) ? doc : null;
        }

        public ISch_BasicContainer GetGlobalObject(TObjectId objectId, TUnitSystem unitSystem, TExtendedObjectId extendedObjectId = 0)
        {
            // The extended id is accepted but not passed on, so the global template depends only
            // on objectId and unitSystem.
            return defaults.GetGlobalObject(objectId, unitSystem);
        }

        public ISch_BasicContainer? GetGlobalCopy(TObjectId objectId, TUnitSystem unitSystem, TExtendedObjectId extendedObjectId = 0)
        {
            return GetGlobalCopyInternal(objectId, unitSystem, extendedObjectId) as ISch_BasicContainer;
        }

        public ISch_BasicContainer CreateObjectById(TObjectId objectId, TExtendedObjectId extendedObjectId = 0)
        {
            return CreateObject(objectId, null, extendedObjectId);
        }

        public void SaveDefaultPrimitives(string fileName)
        {
            defaults.SaveDefaultPrimitives(fileName);
        }

        public void LoadDefaultPrimitives(string fileName)
        {
            defaults.LoadDefaultPrimitives(fileName);
        }

        public void CreateGlobalObjects()
        {
            defaults.CreateGlobalObjects();
        }

        public T GetGlobalCopy<T>(TObjectId objectId, TUnitSystem unitSystem) where T : SCHInterfaces.IBasicContainer
        {
            return (T)GetGlobalCopyInternal(objectId, unitSystem, 0);
        }

        private SCHInterfaces.IBasicContainer? GetGlobalCopyInternal(TObjectId objectId, TUnitSystem unitSystem, TExtendedObjectId extendedObjectId = 0)
        {
            // Replicating the global template gives an independent copy; the data object's unique
            // id is reset so the copy is not mistaken for the template or another copy.
            SCHInterfaces.IBasicContainer? result = (GetGlobalObject(objectId, unitSystem, extendedObjectId) as SCHInterfaces.IBasicContainer)?.I_Replicate_ForgetOriginal();
            if (result is EngineObjects.Interfaces.IDataObjectOwner dataObjectOwner
                && dataObjectOwner.GetDataObject() is Melnotro.Sch.DataModel.Interfaces.IUniqueIdOwner uniqueIdOwner)
            {
                uniqueIdOwner.ResetUniqueId();
            }

            return result;
        }

        public ISch_BasicContainer CreateObjectByBinaryFileCode(int binaryFileCode)
        {
            var objID = SchDataUtils.GetObjectIdForBinaryCode(binaryFileCode);
            var unitSystem = SchDataPreferences.Instance.GetDefaultUnitSystem();
            var schContainer = GetGlobalCopy(objID, unitSystem);

            // Contained objects carried over by the replicate are freed so the new object starts
            // empty.
            schContainer?.FreeAllContainedObjects();

            //need to free all containershold after replicate - workaround
            if (binaryFileCode != 1)
            {
                schContainer?.SetState_Default(unitSystem);
            }
            return schContainer;

        }
    }
}
