/*
 * Builds data-object wrappers for external processes and variant-manager entities, and is exported
 * through MEF under the factory contract name. The constructor resolves every IDataObject once and
 * keeps only each one's runtime type, keyed by its ObjectId, in two tables. The two Create methods
 * look up an id taken from the external object and build a new instance of the registered type,
 * passing the external object and one shared DataObjectHelper.
 */
using RT_InteractiveProcess;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace InteractiveProperties.Providers.VM.DataModel
{
    [Export(ContractNames.DataObjectFactoryName, typeof(IDataObjectFactory))]
    public class VMDataObjectFactory : IDataObjectFactory 
    {
        private readonly IComponentCompositionService componentCompositionService;
        /// <summary>
        /// Keyed by ObjectId; only data objects in the variant-manager domain are stored here.
        /// </summary>
        private readonly Dictionary<int,Type> dataObjectRegisteredTypes = new Dictionary<int, Type>();
        private readonly Dictionary<int, Type> processRegisteredTypes = new Dictionary<int, Type>();

        private IDataObjectHelper dataObjectHelper;
                
        /// <summary>
        /// Built and composed on first use, then the same helper is passed to every object this
        /// factory creates.
        /// </summary>
        protected IDataObjectHelper DataObjectHelper
        {
            get
            {
                if (dataObjectHelper == null)
                {
                    dataObjectHelper = new DataObjectHelper();
                    componentCompositionService.SatisfyImportsOnce(dataObjectHelper);
                }

                return dataObjectHelper;
            }
        }

        [ImportingConstructor]
        public VMDataObjectFactory(IComponentCompositionService componentCompositionService)
        {
            this.componentCompositionService = componentCompositionService;
            
            // These resolved instances serve only as templates: their runtime type and ObjectId
            // are kept, and new instances are created per call.
            var dataObjects = componentCompositionService.ResolveAll<IDataObject>();
            foreach (var dataObject in dataObjects)
            {
                switch (dataObject.GetExternalObjectType())
                {
                    case ExternalObjectType.ObjectType_DataObject:
                        {
							// This break leaves the switch, so objects from other domains are not
							// registered.
							if (dataObject.GetDomain() != DataObjectDomain.DataObjectDomain_VariantManager)
							{
								break;
							}

							// Add throws on a duplicate ObjectId, which makes the constructor
							// fail.
							dataObjectRegisteredTypes.Add(dataObject.ObjectId, dataObject.GetType());  
                        }
                        break;
                    case ExternalObjectType.ObjectType_Process:
                        {
                            processRegisteredTypes.Add(dataObject.ObjectId, dataObject.GetType());
                        }
                        break;
                }
            }
        }

        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            IDataObject newDataObject = null;

            var process = (externalProcess as IInteractiveProcess);
            if (process != null)
            {
                var processId = (int)process.GetState_ProcessId();

                if (processRegisteredTypes.ContainsKey(processId))
                {
                    // The registered type needs a constructor taking the process and the helper;
                    // "as" gives null if the type is not a BaseDataObject.
                    newDataObject = Activator.CreateInstance(processRegisteredTypes[processId], externalProcess, DataObjectHelper) as BaseDataObject;
                }
                else
                {
                    return null;
                }

            }

            // This is null when the input is not an IInteractiveProcess or the cast above failed.
            if (newDataObject != null)
            {
                componentCompositionService.SatisfyImportsOnce(newDataObject);
            }

            return newDataObject;
        }


        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            var entity = (externalObject as IVariantManagerEntity);
            if (entity != null)
            {
                // The entity type's numeric value is matched against the ObjectIds registered from
                // data objects.
                int entityType = (int)entity.GetEntityType();

                if (dataObjectRegisteredTypes.ContainsKey(entityType))
                {
                    // Unlike process wrappers, this new object is returned without
                    // SatisfyImportsOnce.
                    return Activator.CreateInstance(dataObjectRegisteredTypes[entityType], externalObject, DataObjectHelper) as BaseDataObject;
                }
            }

            return null;
        }
    }
}
