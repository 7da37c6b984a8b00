/*
 * Presents a harness connector type as a navigable data object, built on the complex-text data
 * object. It adds the designator of the owning container, the current document, and the wrapped
 * object and its container cast to SCHInterfaces graphical objects.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
	public class SchHarnessConnectorTypeDataObject : SchComplexTextDataObject, INavigableDataObject
    {
        /// <summary>
        /// The container comes from ParentObject and is null when nothing of this type is wrapped.
        /// That null is passed to BasicContainerHelper as it is.
        /// </summary>
        public string ParentDesignator => BasicContainerHelper.GetDesignator(ParentObject?.GetState_SchBasicContainer());
        public SCHInterfaces.ISchDocument CurrentDocument => Document as SCHInterfaces.ISchDocument;
        public SCHInterfaces.IGraphicalObject WrappedGraphicalObject => ParentObject as SCHInterfaces.IGraphicalObject;
        /// <summary>
        /// Null when nothing is wrapped or when the container is not an IGraphicalObject.
        /// </summary>
        public SCHInterfaces.IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as SCHInterfaces.IGraphicalObject;

        public SchHarnessConnectorTypeDataObject()
        {
        }

        public SchHarnessConnectorTypeDataObject(ISch_HarnessConnectorType parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Null when the wrapped object is not an ISch_HarnessConnectorType.
        /// </summary>
        protected new ISch_HarnessConnectorType ParentObject
        {
            get { return base.ParentObject as ISch_HarnessConnectorType; }
        }

        public override int ObjectId => (int)TObjectId.eHarnessConnectorType;
    }
}
