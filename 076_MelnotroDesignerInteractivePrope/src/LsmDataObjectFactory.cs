/*
 * Wraps external layer-stack entities and interactive processes in IDataObject instances. The
 * constructor resolves every registered IDataObject once and sorts its concrete type into one of
 * two tables keyed by ObjectId. Database objects go into the first table only when their domain is
 * LayerStackManager, and processes go into the second. Each Create method reads an integer id from
 * the external object, looks up the type and builds it by reflection with the external object and
 * the shared helper. It returns null when the object has the wrong interface or its id is not in
 * the table.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Contracts;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    internal class LsmDataObjectFactory : ILsmDataObjectFactory
    {
        private readonly IDataObjectHelper dataObjectHelper;

        /// <summary>
        /// Keyed by ObjectId and compared with the entity type cast to int, so an entity whose type
        /// value is 2 gets the type whose ObjectId is 2.
        /// </summary>
        private readonly Dictionary<int, System.Type> dataObjectRegisteredTypes = [];
        private readonly Dictionary<int, System.Type> processRegisteredTypes = [];

        public LsmDataObjectFactory(IDependencyContainer dependencyContainer, IDataObjectHelper dataObjectHelper)
        {
            this.dataObjectHelper = dataObjectHelper;

            // Dictionary.Add throws ArgumentException when two resolved data objects of the same
            // category share an ObjectId, so ids must be unique per table. Resolved objects of any
            // other external object type are ignored.
            foreach (var dataObject in dependencyContainer.ResolveAll<IDataObject>())
            {
                switch (dataObject.GetExternalObjectType())
                {
                    case ExternalObjectType.DatabaseObject:
                        if (dataObject.GetDomain() == DataObjectDomain.LayerStackManager)
                        {
                            dataObjectRegisteredTypes.Add(dataObject.ObjectId, dataObject.GetType());
                        }
                        break;
                    case ExternalObjectType.Process:
                        processRegisteredTypes.Add(dataObject.ObjectId, dataObject.GetType());
                        break;
                }
            }
        }

        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            if (externalProcess is RT_InteractiveProcess.IInteractiveProcess interactiveProcess)
            {
                var processId = (int)interactiveProcess.GetState_ProcessId();
                if (processRegisteredTypes.TryGetValue(processId, out var type))
                {
                    // Activator looks for a constructor taking the process and the helper. The
                    // 'as' cast returns null for a type that does not derive from BaseDataObject.
                    return System.Activator.CreateInstance(type, externalProcess, this.dataObjectHelper) as BaseDataObject;
                }
            }

            return null;
        }

        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            if (externalObject is ILayerStackManagerEntity layerStackManagerEntity)
            {
                // The entity type is cast to int so it can be matched against the ObjectId values
                // collected in the constructor.
                var objectId = (int)layerStackManagerEntity.GetEntityType();
                if (dataObjectRegisteredTypes.TryGetValue(objectId, out var type))
                {
                    return System.Activator.CreateInstance(type, externalObject, this.dataObjectHelper) as BaseDataObject;
                }
            }
            return null;
        }
    }
}
