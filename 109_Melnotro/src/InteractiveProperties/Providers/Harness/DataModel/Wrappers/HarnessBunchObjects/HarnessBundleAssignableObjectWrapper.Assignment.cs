namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects
{
    public partial class HarnessBundleAssignableObjectWrapper
    {
        /// <summary>
        /// Routes the sub-line through the owner bundle, or takes it out, and lets the bundle
        /// rebuild its content.
        /// </summary>
        private void OnAssignmentStatusChanged()
        {
            ownerBundleDataObject.InvokeDomainMethod(() =>
            {
                if (isAssigned)
                {
                    assignableSubLineContent.AddBundleToGoThroughUniqueId(ownerBundleUniqueId);
                }
                else
                {
                    assignableSubLineContent.RemoveBundleToGoThroughUniqueId(ownerBundleUniqueId);
                }
            });
            ownerBundleDataObject.OnSubLineContentChanged();
        }
    }
}
