/*
 * Maps external variant-manager objects to data-object types and builds instances of them. The
 * constructor resolves every registered IDataObject once and files its runtime type under its
 * ObjectId in one of two tables. Process objects go in one table and Variants-domain primitives in
 * the other. The two Create methods read an integer key from the external object, look up the
 * type, and construct it with the external object and the shared helper. Anything that does not
 * match returns null.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel.Contracts;
using Melnotro.VariantManager.Contracts.Integration;
using RT_InteractiveProcess;
// ReSharper disable SuspiciousTypeConversion.Global

namespace InteractiveProperties.Providers.VM.DataModel
{
    internal class VmDataObjectFactory : IVmDataObjectFactory
    {
        private readonly IDataObjectHelper dataObjectHelper;
        /// <summary>
        /// Keyed by ObjectId, which must equal the integer value of the entity's GetEntityType. For
        /// example, VariantsDataObject reports 0 and GroupsDataObject reports 1.
        /// </summary>
        private readonly Dictionary<int, Type> dataObjectRegisteredTypes = new Dictionary<int, Type>();
        private readonly Dictionary<int, Type> processRegisteredTypes = new Dictionary<int, Type>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two candidates in the same table report the
        /// same ObjectId. Objects of any other external type, or primitives outside the Variants
        /// domain, are ignored.
        /// </summary>
        public VmDataObjectFactory(IDependencyContainer dependencyContainer, IDataObjectHelper dataObjectHelper)
        {
            this.dataObjectHelper = dataObjectHelper;

            var potentialDataObjects = dependencyContainer.ResolveAll<IDataObject>();
            foreach (var potentialDataObject in potentialDataObjects)
            {
                switch (potentialDataObject.GetExternalObjectType())
                {
                    case ExternalObjectType.Primitive when potentialDataObject.GetDomain() == DataObjectDomain.Variants:
                        dataObjectRegisteredTypes.Add(potentialDataObject.ObjectId, potentialDataObject.GetType());
                        break;

                    case ExternalObjectType.Process:
                        processRegisteredTypes.Add(potentialDataObject.ObjectId, potentialDataObject.GetType());
                        break;
                }
            }
        }

        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            if (externalProcess is IInteractiveProcess process)
            {
                // The process id is cast to int so that it matches the ObjectId keys stored in the
                // constructor.
                var stateProcessId = (int) process.GetState_ProcessId();
                // Activator picks a constructor that accepts the external object and the helper,
                // and throws MissingMethodException if none fits. The "as" cast yields null for
                // types that do not derive from BaseDataObject.
                if (processRegisteredTypes.TryGetValue(stateProcessId, out var dataObjectType))
                    return Activator.CreateInstance(dataObjectType, externalProcess, dataObjectHelper) as BaseDataObject;
            }

            return null;
        }

        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            if (externalObject is IVariantManagerEntity entity)
            {
                var entityType = (int) entity.GetEntityType();
                // Entity types with no registered data object, and objects that are not
                // IVariantManagerEntity, fall through to null.
                if (dataObjectRegisteredTypes.TryGetValue(entityType, out var dataObjectType)) 
                    return Activator.CreateInstance(dataObjectType, externalObject, dataObjectHelper) as BaseDataObject;
            }

            return null;
        }
    }
}
