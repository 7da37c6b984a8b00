/*
 * Connects variant manager documents to the panel. The provider names itself with the id "VM" and
 * the server name "VariantManager", and serves only that document kind. It recognises only
 * IVariantManagerEntity primitives. It reads the selection from the document and passes data
 * object creation to the injected factory.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel.Contracts;
using Melnotro.VariantManager.Contracts.Integration;
using RT_ClientServerInterface;

namespace InteractiveProperties.Providers.VM.DataModel
{
    /// <summary>
    /// Panel provider for variant manager documents: the selection is the entities the document
    /// gives as an IVariantManagerEntitySource, and their data objects come from the factory.
    /// </summary>
    internal class VmPropertyProvider : BasePropertyProvider
    {
        private readonly IVmDataObjectFactory dataObjectFactory;

        public VmPropertyProvider(IVmDataObjectFactory dataObjectFactory)
        {
            this.dataObjectFactory = dataObjectFactory;
        }

        public override string Id => "VM";

        public override string ServerName => "VariantManager";

        public override IEnumerable<string> GetNativeDocumentKinds()
        {
            // The single document kind this provider serves.
            return new[] { "VariantManager" };
        }

        public override bool IsPrimitiveRecognized(object primitive)
        {
            return primitive is IVariantManagerEntity;
        }

        public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives)
        {
            // The document must implement IVariantManagerEntitySource; with any other document the
            // as cast yields null and the call throws. Every entity is wrapped with false whatever
            // selectOriginalPrimitives is.
            return (document as IVariantManagerEntitySource).GetSelectedEntities().Select(o => new FilteredObject(o, false));
        }

        public override IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            // Both creation methods pass straight to the factory, so its null for unknown objects
            // reaches the caller unchanged.
            return dataObjectFactory.CreateDataObjectFromExternalObject(externalObject);
        }

        public override IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return dataObjectFactory.CreateDataObjectFromExternalProcess(externalProcess);
        }
    }
}
