/*
 * Switches a keepout primitive's panel between net-and-mask rows and keepout-restriction rows
 * based on the Keepout value. In a combined selection, one inner keepout primitive is enough to
 * hide the net and mask rows. Every row is refreshed whenever Keepout changes, and SetInitialState
 * runs that same refresh once.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbKeepoutPrimitiveBehavior : BaseBehavior
    {
        public PcbKeepoutPrimitiveBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Rows not named here stay visible without consulting the base class.
        /// </summary>
        public override bool GetPropertyVisible(string propertyName)
        {
            var result = true;
            switch (propertyName)
            {
                case "Net":
                case "Layer":
                case "SolderMaskExpansion":
                case "SolderMaskExpansionEnabled":
                case "SolderMaskExpansionMode":
                case "PasteMaskExpansion":
                case "PasteMaskExpansionEnabled":
                case "PasteMaskExpansionMode":
                    // Example: a single primitive with Keepout defined as false shows these rows.
                    // If Keepout is missing or undefined, AnyPrimIsKeepout returns true and they
                    // hide.
                    result &= !GetIsKeepout() && !AnyPrimIsKeepout();
                    break;
                case "IsKeepoutForSmdPad":
                case "IsKeepoutForCopper":
                case "RestrictedOnLayer":
                case "IsKeepoutForTrack":
                case "IsKeepoutForThPad":
                case "IsKeepoutForVia":
                    // Restriction rows need Keepout to be both true and defined. A missing or
                    // undefined Keepout therefore hides them too.
                    result &= GetIsKeepout() && GetIsKeepoutDefined();
                    break;
                // Unlike the net rows, this row looks only at the value of Keepout, not at the
                // inner primitives.
                case "IsNetInformationShown":
                    result &= !GetIsKeepout();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns false when there is no Keepout property; otherwise it unboxes the value as a
        /// bool.
        /// </summary>
        private bool GetIsKeepout()
        {
            IViewModelProperty prop = this.ViewModel.GetPropertyByName("Keepout");
            if (prop != null)
            {
                return (bool)prop.Value;
            }

            return false;
        }

        private bool GetIsKeepoutDefined()
        {
            IViewModelProperty prop = this.ViewModel.GetPropertyByName("Keepout");
            if (prop != null && prop.ValueDefined)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For a combined selection, this returns true as soon as one inner
        /// PcbKeepoutPrimitiveViewModel has Keepout set. Inner models of other types are skipped.
        /// </summary>
        private bool AnyPrimIsKeepout()
        {
            if(this.ViewModel is BaseCombinedSelectionViewModel vm)
            {
                foreach (StrictlyTypedViewModel el in vm.InnerViewModels)
                {
                    if(el is PcbKeepoutPrimitiveViewModel kvm && kvm.Keepout)
                    {
                        return true;
                    }                 
                }
            }
            else
            {
                // For a single view model, an undefined Keepout is treated like a keepout, so the
                // net and mask rows hide until the value is known.
                return !this.GetIsKeepoutDefined() || this.GetIsKeepout();
            }
            return false;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                // Refreshes every row that has a case in GetPropertyVisible, because each one
                // reads Keepout.
                case "Keepout":
                    UpdatePropertyVisible("Net");
                    UpdatePropertyVisible("Layer");
                    UpdatePropertyVisible("RestrictedOnLayer");
                    UpdatePropertyVisible("IsKeepoutForTrack");
                    UpdatePropertyVisible("IsKeepoutForVia");
                    UpdatePropertyVisible("IsKeepoutForThPad");
                    UpdatePropertyVisible("IsKeepoutForSmdPad");
                    UpdatePropertyVisible("IsKeepoutForCopper");
                    UpdatePropertyVisible("SolderMaskExpansion");
                    UpdatePropertyVisible("SolderMaskExpansionEnabled");
                    UpdatePropertyVisible("SolderMaskExpansionMode");
                    UpdatePropertyVisible("PasteMaskExpansion");
                    UpdatePropertyVisible("PasteMaskExpansionEnabled");
                    UpdatePropertyVisible("PasteMaskExpansionMode");
                    UpdatePropertyVisible("IsNetInformationShown");
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties("Keepout");
        }
    }
}
