/*
 * Locks the property view of a PCB arc: while the view model's IsLockPrimitive value is true,
 * every property except Net is disabled. GetPropertyEnabled gives the answer.
 * UpdateDependentProperties refreshes a fixed list of arc properties when IsLockPrimitive changes,
 * and it is reached both from ViewModelPropertyChanged and from SetInitialState.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    using Melnotro.Designer.InteractiveProperties.Views;

    public class PcbArcBehavior : BaseBehavior
    {
        public PcbArcBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// The base behavior's enabled answer is not used, so this lock rule alone decides the
        /// enabled state.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            if (this.CheckLockPrimitiveProperty(propertyName))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private bool CheckLockPrimitiveProperty(string propertyName)
        {
            // Anything other than a real bool counts as locked: a null view model, a missing
            // IsLockPrimitive property, or a null or non-bool value all give true. For example,
            // Value null disables X, while Value false enables it. Net is exempt and stays enabled
            // in every case.
            var isLockPrimitive = base.ViewModel?.GetPropertyByName("IsLockPrimitive")?.Value as bool? ?? true;
            if (isLockPrimitive && propertyName != "Net")
            {
                return true;
            }

            return false;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // A new arc property that should follow the lock needs adding to this list, since this
            // is the only refresh this class makes when the lock flips.
            if (propertyName == "IsLockPrimitive")
            {
                this.UpdatePropertyEnabled("X");
                this.UpdatePropertyEnabled("Y");
                this.UpdatePropertyEnabled("Locked");
                this.UpdatePropertyEnabled("Layer");
                this.UpdatePropertyEnabled("RestrictedOnLayer");
                this.UpdatePropertyEnabled("PasteMaskExpansionMode");
                this.UpdatePropertyEnabled("PasteMaskExpansionEnabled");
                this.UpdatePropertyEnabled("PasteMaskExpansion");
                this.UpdatePropertyEnabled("SolderMaskExpansionMode");
                this.UpdatePropertyEnabled("SolderMaskExpansionEnabled");
                this.UpdatePropertyEnabled("SolderMaskExpansion");
                this.UpdatePropertyEnabled("IsKeepoutForVia");
                this.UpdatePropertyEnabled("IsKeepoutForTrack");
                this.UpdatePropertyEnabled("IsKeepoutForCopper");
                this.UpdatePropertyEnabled("IsKeepoutForSmdPad");
                this.UpdatePropertyEnabled("IsKeepoutForThPad");
                this.UpdatePropertyEnabled("Width");
                this.UpdatePropertyEnabled("StartAngle");
                this.UpdatePropertyEnabled("Radius");
                this.UpdatePropertyEnabled("EndAngle");
                this.UpdatePropertyEnabled("Net");
            }
        }

        public override void SetInitialState()
        {
            this.UpdateDependentProperties("IsLockPrimitive");
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "IsLockPrimitive":
                    this.UpdateDependentProperties("IsLockPrimitive");
                    break;
            }
        }
    }
}
