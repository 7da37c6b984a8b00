/*
 * Adds AssignedWiresData to the library object rules: it is hidden inside a schematic library, and
 * every other name goes through the base visibility rules.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Constants;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    internal class HarnessLibraryObjectWithAssignedWiresBehavior : HarnessLibraryObjectBehavior
    {
        public HarnessLibraryObjectWithAssignedWiresBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            var visible = true;
            // Both branches start from true, so the result is simply that branch's own answer.
            if (propertyName == PropertyKeys.AssignedWiresData)
            {
                visible &= !IsInSchLibrary();
            } 
            else
            {
                visible &= base.GetPropertyVisible(propertyName);
            }
            return visible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // The base runs first so the three library fields still refresh.
            base.UpdateDependentProperties(propertyName);
            if (propertyName == PropertyKeys._AssignedWiresData)
            {
                UpdatePropertyVisible(PropertyKeys._AssignedWiresData);
            }
        }

        public override void SetInitialState()
        {
            // The base call already routes its three keys through the override above; the extra
            // call then refreshes AssignedWiresData.
            base.SetInitialState();
            UpdateDependentProperties(PropertyKeys._AssignedWiresData);
        }
    }
}
