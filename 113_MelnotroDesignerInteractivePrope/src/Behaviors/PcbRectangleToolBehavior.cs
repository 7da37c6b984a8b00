/*
 * Drives the property view of the rectangle placement tool from its IsLockPrimitive and CornerMode
 * values. Every property is enabled only while IsLockPrimitive reads exactly false, and
 * ChamferFilletSize is hidden for the sharp corner mode. SetInitialState applies both rules once,
 * and ViewModelPropertyChanged forwards lock changes to UpdateDependentProperties.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    using Melnotro.Designer.InteractiveProperties.Views;

    public class PcbRectangleToolBehavior : BaseBehavior
    {
        public PcbRectangleToolBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override void SetInitialState()
        {
            this.UpdateDependentProperties("IsLockPrimitive");
            this.UpdatePropertyVisible("ChamferFilletSize");
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // Unlike the arc and fill behaviors, no property is exempt here. A null view model, a
            // missing property, or a non-bool value compares unequal to false, so all properties
            // are disabled until a real false is read.
            return this.ViewModel?.GetPropertyByName("IsLockPrimitive")?.Value as bool? == false;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "IsLockPrimitive":
                    this.UpdatePropertyEnabled("XCenter");
                    this.UpdatePropertyEnabled("YCenter");
                    this.UpdatePropertyEnabled("Rotation");
                    this.UpdatePropertyEnabled("Locked");
                    this.UpdatePropertyEnabled("CornerMode");
                    this.UpdatePropertyEnabled("LineWidth");
                    this.UpdatePropertyEnabled("ChamferFilletSize");
                    this.UpdatePropertyEnabled("Layer");
                    this.UpdatePropertyEnabled("Width");
                    this.UpdatePropertyEnabled("Height");
                    this.UpdatePropertyEnabled("HoldAspectRatio");
                    break;

                // The ChamferFilletSize case refreshes only that field's own visibility.
                // CornerMode changes are routed to it here as well.
                case "CornerMode":
                case "ChamferFilletSize":
                    this.UpdatePropertyVisible("ChamferFilletSize");
                    break;
            }
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            // Only lock changes are forwarded from here; CornerMode refreshes happen when
            // UpdateDependentProperties is called with that name.
            switch (propertyName)
            {
                case "IsLockPrimitive":
                    this.UpdateDependentProperties("IsLockPrimitive");
                    break;
            }
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                // CornerMode must hold a TPlaceRectangleCornerMode value, or the cast throws. For
                // example, sharpCornerMode hides ChamferFilletSize, and any other mode shows it.
                case "ChamferFilletSize" when (RT_PCB.TPlaceRectangleCornerMode)this.ViewModel.GetPropertyByName("CornerMode")
                    .Value == RT_PCB.TPlaceRectangleCornerMode.sharpCornerMode:
                    return false;
            }

            return true;
        }
    }
}
