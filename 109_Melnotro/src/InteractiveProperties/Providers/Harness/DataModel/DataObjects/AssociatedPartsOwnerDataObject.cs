/*
 * Connects a schematic graphical object that owns associated harness parts to a property view. The
 * owner is the parent object cast to the owner interface. Reads go through a cached collection
 * that is refreshed on every access. Each change runs inside dataObject.InvokeDomainMethod for the
 * parent object. After an add, edit or remove, the "AssociatedParts" change is raised through the
 * callback passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EDP;
using InteractiveProperties.Providers.Harness.DataModel.Collections;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using Rt_Schematic;
using SCHInterfaces;

namespace InteractiveProperties.Providers.Harness.DataModel.DataObjects
{
    public class AssociatedPartsOwnerDataObject : IAssociatedPartsOwnerDataObject
    {
        private readonly ISch_GraphicalObject parentObject;
        private readonly SchGraphicalObjectDataObject dataObject;
        private readonly ISch_HarnessAssociatedPartsOwner associatedPartsOwner;
        private readonly Action<string> doPropertyChange;

        private SchHarnessAssociatedPartsCollection associatedParts;

        public AssociatedPartsOwnerDataObject(SchGraphicalObjectDataObject dataObject,
            ISch_GraphicalObject parentObject, Action<string> doPropertyChange)
        {
            this.parentObject = parentObject;
            this.dataObject = dataObject;
            this.doPropertyChange = doPropertyChange;
            associatedPartsOwner = parentObject as ISch_HarnessAssociatedPartsOwner;
        }

        /// <summary>
        /// Every read refreshes the collection, so callers always see the owner's current parts in
        /// the same instance.
        /// </summary>
        public SchHarnessAssociatedPartsCollection AssociatedParts => GetAssociatedParts();

        private SchHarnessAssociatedPartsCollection GetAssociatedParts()
        {
            // Created on first use only, so wrappers that are already bound survive later reads.
            associatedParts ??= new SchHarnessAssociatedPartsCollection(associatedPartsOwner);
            associatedParts.Refresh();

            return associatedParts;
        }

        public void UpdateAssociatedPartsToLatestRevision()
        {
            dataObject.InvokeDomainMethod(parentObject, () =>
            {
                var result = false;
                // Reading AssociatedParts here also refreshes the list before it is filtered.
                var partsToUpdate = AssociatedParts.Where(part => part.IsManaged && !part.IsUnavailable);
                foreach (var part in partsToUpdate)
                {
                    // Uses |= rather than ||, so every eligible part is updated; the result is
                    // true if any single update returned true.
                    result |= part.UpdateToVaultItemRevision();
                }

                return result;
            });
        }

        public bool AddAssociatedPart(List<ISch_HarnessComponent> components = null)
        {
            var result = false;
            dataObject.InvokeDomainMethod(parentObject, () =>
            {
                // A null or empty list leads to one AddAssociatedPart(null) call. Otherwise All
                // stops at the first component that fails, so later components are not added.
                result = components is not { Count: > 0 }
                    ? associatedPartsOwner.AddAssociatedPart(null)
                    : components.All(component => associatedPartsOwner.AddAssociatedPart(component));
            });

            // Raised whether or not the add succeeded.
            doPropertyChange("AssociatedParts");
            return result;
        }

        public void EditAssociatedPart(List<int> indexes)
        {
            dataObject.InvokeDomainMethod(parentObject, () =>
            {
                // The first index is set with null. The part that ends up there is read back, and
                // each later index is set to that same part. Example: [2,5] sets 2 with null,
                // reads part P from 2, then sets 5 to P. The loop stops at the first failed set.
                ISch_HarnessComponent firstPart = null;
                foreach (var index in indexes)
                {
                    if (!associatedPartsOwner.SetAssociatedPart(index, firstPart))
                    {
                        return false;
                    }

                    firstPart ??= associatedPartsOwner.GetAssociatedPart(index);
                }

                return true;
            });

            doPropertyChange("AssociatedParts");
        }

        public void RemoveAssociatedPart(List<int> indexes)
        {
            dataObject.InvokeDomainMethod(parentObject, () =>
            {
                // Removes the highest index first so lower indexes still point at the same parts.
                // Example: [1,3] removes 3, then 1.
                foreach (var index in indexes.OrderByDescending(i => i))
                {
                    associatedPartsOwner.RemoveAssociatedPart(index);
                }
            });

            doPropertyChange("AssociatedParts");
        }
    }
}
