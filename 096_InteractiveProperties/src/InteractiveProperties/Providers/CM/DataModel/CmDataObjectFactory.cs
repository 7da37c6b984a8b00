/*
 * Turns an object handed in by the panel into the data object of the page it belongs on, choosing
 * the page from the entity type. Anything that is not a constraints entity, or is an entity of
 * another type, gives null, and so does every process.
 */
using InteractiveProperties.Providers.CM.DataModel.Contracts;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel;

namespace InteractiveProperties.Providers.CM.DataModel
{
    /// <summary>
    /// Wraps each entity a constraints document selects in the data object of its page.
    /// </summary>
    internal class CmDataObjectFactory : ICmDataObjectFactory
    {
        public IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            if (!(externalObject is IConstraintsManagerEntity entity))
                return null;

            // Only these three entity types have a page; a new type needs a case here or it gets
            // no data object.
            switch (entity.GetEntityType())
            {
                case CmEntityType.ConstraintSet:
                    return new ConstraintSetDataObject(entity);
                case CmEntityType.Design:
                    return new DesignDataObject(entity);
                case CmEntityType.Advanced:
                    return new AdvancedDataObject(entity);
                default:
                    return null;
            }
        }

        /// <summary>A constraints document runs no interactive process.</summary>
        public IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return null;
        }
    }
}
