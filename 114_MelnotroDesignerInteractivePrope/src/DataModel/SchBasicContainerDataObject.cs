/*
 * Base for schematic data objects whose parent is an ISch_BasicContainer, adding owner-document
 * lookups, editability flags and smart-edit forwarding. The owner document comes from the parent
 * and drives the library and harness checks, the object-document result and smart edit.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;
using Rt_Schematic;


namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public abstract class SchBasicContainerDataObject : BaseSchDataObject
    {

        /// <summary>
        /// Null when there is no basic-container parent, and then each IsIn check below returns
        /// false.
        /// </summary>
        protected override ISch_Document Document => ParentObject?.GetState_OwnerSchDocument();

        /// <summary>
        /// Returns true if the object owner document is a schematic library document
        /// </summary>
        public bool IsInSchLibrary => Document is ISch_Lib;

        /// <summary>
        /// Returns true if the object owner document is a HarnessLayoutDrawing document
        /// </summary>
        public bool IsInHarnessLayoutDrawing => Document is ISch_HarnessLayoutDrawing;

        /// <summary>
        /// Returns true if the object owner document is a HarnessLibrary document
        /// </summary>
        public bool IsInHarnessLibrary => Document is ISch_HarnessLibrary;

        /// <summary>
        /// A parent that does not expose IBasicContainer counts as editable and as not being a
        /// schematic-block object.
        /// </summary>
        public override bool IsEditable => (ParentObject as SCHInterfaces.IBasicContainer)?.GetState_IsEditable() ?? true;
        public override bool IsSchematicBlockObject => (ParentObject as SCHInterfaces.IBasicContainer)?.GetState_IsSchematicBlockObject() ?? false;

        public override void SetSpecialStringForSelectedObject(string value, object attribute, object[] documents)
        {
            if (Document is SCHInterfaces.ISchDocument doc)
            {
                // Only the ISchDocument entries of documents are passed on, with duplicates
                // removed. The attribute must be a TObjectAttribute or the cast throws.
                SchDocumentCollectionWrapper docCol = new SchDocumentCollectionWrapper(documents.OfType<SCHInterfaces.ISchDocument>().Distinct());

                doc.GetExpressionManager().ShowSmartEdit(value, (TObjectAttribute)attribute, docCol);
            }
        }

        public override object GetObjectDocument() { return Document; }

        public bool IsValidObject()
        {
            // Uses the container-typed parent, so a parent of any other type also counts as
            // invalid.
            return ParentObject != null;
        }

        public SchBasicContainerDataObject()
        {
        }

        public SchBasicContainerDataObject(ISch_BasicContainer parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        protected new ISch_BasicContainer ParentObject => base.ParentObject as ISch_BasicContainer;
    }
}
