/*
 * Presents one sub-line of a harness bundle as an object that can be assigned to the owning bundle
 * or not. The initial state is read once in the constructor from the sub-line's bundle-through
 * list, matched by the owner's unique id. After that, the IsAssigned setter calls
 * OnAssignmentStatusChanged only when the value really changes.
 */
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using SCHInterfaces;
using System;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects
{
    public partial class HarnessBundleAssignableObjectWrapper : IHarnessBundleAssignableObject
    {
        private readonly IHarnessBundleSubLineContent assignableSubLineContent;
        private readonly SchHarnessBundleDataObject ownerBundleDataObject;
        private readonly string ownerBundleUniqueId;
        /// <summary>
        /// Holds the current assignment; the constructor writes it directly, so building the
        /// wrapper does not call OnAssignmentStatusChanged.
        /// </summary>
        private bool isAssigned;

        public string Name => assignableSubLineContent.GetName();

        public bool IsAssigned
        {
            get => isAssigned;
            set
            {
                // Assigning the same value again does nothing, so OnAssignmentStatusChanged runs
                // once per real change.
                if (!isAssigned.Equals(value))
                {
                    isAssigned = value;
                    OnAssignmentStatusChanged();
                }
            }
        }

        public HarnessBundleAssignableObjectWrapper(IHarnessBundleSubLineContent assignableSubLineContent, SchHarnessBundleDataObject ownerBundleDataObject, string ownerBundleUniqueId)
        {
            this.assignableSubLineContent = assignableSubLineContent;
            this.ownerBundleDataObject = ownerBundleDataObject;
            this.ownerBundleUniqueId = ownerBundleUniqueId;
            // Assigned here means the sub-line already lists ownerBundleUniqueId among the bundles
            // it goes through.
            isAssigned = assignableSubLineContent.ContainsBundleToGoThroughUniqueId(ownerBundleUniqueId);
        }
    }
}
