/*
 * Resolves the directive properties for a schematic container and exposes them as the constraint
 * source for the base class. The source is found either directly on the document or through the
 * project's flattened document. Resolution happens in the constructor, before the constraint
 * collection is first built.
 */
using Melnotro.Common;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.ConstraintProperties;
using RT_PropertiesDataModel;
using RT_Workspace;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects
{
    public class SchDirectiveRelatedDataObject : SchConstraintsRelatedDataObject
    {
        private readonly IDirectiveProperties directiveProperties;

        private DirectivePropertiesAdapter directivePropertiesAdapter;
        /// <summary>
        /// The adapter is created lazily on first access and then reused, even when
        /// directiveProperties is null.
        /// </summary>
        protected override ConstraintPropertiesAdapter ConstraintProperties => this.directivePropertiesAdapter ?? 
                                                                              (this.directivePropertiesAdapter =
                                                                                  new DirectivePropertiesAdapter(this.directiveProperties));
        /// <summary>
        /// Null when there are no directive properties or their parameter set is not an
        /// ISch_ParameterSet, which makes the base class mark constraints as not editable.
        /// </summary>
        public override ISch_ParameterSet OwnerParameterSet => this.directiveProperties?.GetParameterSet() as ISch_ParameterSet;
        public SchDirectiveRelatedDataObject()
        {

        }
        public SchDirectiveRelatedDataObject(SchGraphicalObjectDataObject dataObject, ISch_BasicContainer parentObject) : base(dataObject)
        {
            var serverDocument = SchHelper.GetServerDocument(parentObject);
            this.directiveProperties = this.GetDirectiveProperties(serverDocument, parentObject?.GetState_Handle());
            // Must come after directiveProperties is assigned, because the collection build reads
            // both ConstraintProperties and OwnerParameterSet.
            this.InitializeConstraintData();
        }
        private IDirectiveProperties GetDirectiveProperties(IDocument serverDocument, string objectHandle)
        {
            if (serverDocument != null && objectHandle != null)
            {
                // Documents in a free-documents project are queried directly; otherwise the lookup
                // goes through the flattened project document, and a missing project or flattened
                // document gives null.
                return SchHelper.IsFreeDocumentsProject(serverDocument) ?
                    serverDocument.DM_GetDirectiveProperties(objectHandle) :
                    SchHelper.GetDocumentProject(serverDocument)?.DM_DocumentFlattened()?.DM_GetDirectiveProperties(objectHandle);
            }

            return null;
        }
    }
}
