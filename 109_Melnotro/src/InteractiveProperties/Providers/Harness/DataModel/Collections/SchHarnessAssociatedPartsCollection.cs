/*
 * Keeps a list of part wrappers in step with the parts an owner reports, matching them by unique
 * id. Refresh adds a wrapper for each reported part that has none yet, drops wrappers whose part
 * is no longer reported, and leaves one placeholder wrapper (null part, flag true) when nothing
 * remains.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using Rt_Schematic;
using SCHInterfaces;

namespace InteractiveProperties.Providers.Harness.DataModel.Collections
{
    public class SchHarnessAssociatedPartsCollection : ViewModelWrapperCollection<SchHarnessAssociatedPartWrapper>
    {
        private readonly ISch_HarnessAssociatedPartsOwner associatedPartsOwner;

        /// <summary>
        /// Starts with no source objects, so the items come only from Refresh.
        /// </summary>
        public SchHarnessAssociatedPartsCollection(ISch_HarnessAssociatedPartsOwner associatedPartsOwner)
            : base((IEnumerable<IDataObject>)null)
        {
            this.associatedPartsOwner = associatedPartsOwner;
        }

        public void Refresh()
        {
            // With no owner there is nothing to mirror, so the list is emptied and no placeholder
            // is added.
            if (associatedPartsOwner is null)
            {
                ClearItems();
                return;
            }

            var allParts = new List<ISch_HarnessComponent>();

            // Add the parts that are not in the Items list
            var partsCount = associatedPartsOwner.GetAssociatedPartsCount();
            for (var index = 0; index < partsCount; index++)
            {
                var part = associatedPartsOwner.GetAssociatedPart(index);
                allParts.Add(part);
                // Wrappers that are already present are kept, so repeated refreshes don't add
                // duplicates; a placeholder's null id never equals a real part's id.
                if (Items.Any(partWrapper => string.Equals(partWrapper.Part?.GetState_UniqueId(), part.GetState_UniqueId())))
                {
                    continue;
                }

                Add(new SchHarnessAssociatedPartWrapper(part, false));
            }

            // Remove the parts that are no longer in the range.
            for (var index = Count - 1; index >= 0; index--)
            {
                // Walks backwards so RemoveAt doesn't shift indexes not yet visited; the
                // placeholder is removed here once real parts exist, unless some part reports a
                // null id.
                if (allParts.Any(part => string.Equals(part?.GetState_UniqueId(), Items[index].Part?.GetState_UniqueId())))
                {
                    continue;
                }

                RemoveAt(index);
            }

            if (Count == 0)
            {
                // Example: an owner with zero parts ends up with exactly one placeholder wrapper.
                Add(new SchHarnessAssociatedPartWrapper(null, true));
            }
        }
    }
}
