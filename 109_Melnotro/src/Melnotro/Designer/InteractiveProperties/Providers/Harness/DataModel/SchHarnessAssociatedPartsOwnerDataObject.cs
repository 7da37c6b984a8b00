/*
 * Schematic-label data object that adds associated-part editing by handing every associated-parts
 * call, and the AssociatedParts collection, to one helper built in the two-argument constructor.
 * The helper receives this object, the underlying label and a callback, so its property changes
 * are raised as this object's own. Derived types must supply ObjectId.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Collections;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.DataObjects;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public abstract class SchHarnessAssociatedPartsOwnerDataObject : SchLabelDataObject, IAssociatedPartsOwnerDataObject
    {
        private readonly AssociatedPartsOwnerDataObject associatedPartsOwner;

        protected SchHarnessAssociatedPartsOwnerDataObject()
        {
        }

        protected SchHarnessAssociatedPartsOwnerDataObject(ISch_Label parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
            // The lambda routes the helper's change notifications through this object's
            // OnPropertyChanged, so bindings on this data object see associated-part updates.
            associatedPartsOwner = new AssociatedPartsOwnerDataObject(this, parentObject, propertyName => OnPropertyChanged(propertyName));
        }

        public abstract override int ObjectId { get; }
        
        /// <summary>
        /// Passing no list hands a null components list to the helper, and the helper's boolean is
        /// returned unchanged.
        /// </summary>
        public bool AddAssociatedPart(List<ISch_HarnessComponent> components = null)
        {
            return associatedPartsOwner.AddAssociatedPart(components);
        }

        public void RemoveAssociatedPart(List<int> indexes)
        {
            associatedPartsOwner.RemoveAssociatedPart(indexes);
        }

        public void EditAssociatedPart(List<int> indexes)
        {
            associatedPartsOwner.EditAssociatedPart(indexes);
        }

        public void UpdateAssociatedPartsToLatestRevision()
        {
            associatedPartsOwner.UpdateAssociatedPartsToLatestRevision();
        }

        public SchHarnessAssociatedPartsCollection AssociatedParts => associatedPartsOwner.AssociatedParts;
    }
}
