/*
 * Hides the net rows of a PCB primitive while it sits in a PCB library, reading the IsInPcbLibrary
 * value. Changes to that flag refresh all four rows, and SetInitialState runs that refresh once.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbLibraryPrimitiveBehavior : BaseBehavior
    {
        public PcbLibraryPrimitiveBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            bool retVal = true;
            switch (propertyName)
            {
                case "Net":
                case "NetClassName":
                case "NetLength":
                case "IsNetInformationShown":
                    // A missing IsInPcbLibrary property leaves these rows shown.
                    IViewModelProperty prop = this.ViewModel.GetPropertyByName("IsInPcbLibrary");
                    if (prop != null)
                    {
                        // Unboxes the flag as a bool; a true value hides the row.
                        retVal = !(bool)prop.Value;
                    }
                    break;
            }

            return retVal;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "IsInPcbLibrary":
                    UpdatePropertyVisible("Net");
                    UpdatePropertyVisible("NetClassName");
                    UpdatePropertyVisible("NetLength");
                    UpdatePropertyVisible("IsNetInformationShown");
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties("IsInPcbLibrary");
        }
    }
}
