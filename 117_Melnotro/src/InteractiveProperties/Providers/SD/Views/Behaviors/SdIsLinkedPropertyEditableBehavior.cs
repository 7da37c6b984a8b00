/*
 * Enables Designator and ModuleTitle only while their boolean lock flags are false, and
 * re-evaluates that enabled state whenever one of those flags changes.
 */
using Melnotro.Designer.InteractiveProperties.Views;


namespace InteractiveProperties.Providers.SD.Views.Behaviors;

public class SdIsLinkedPropertyEditableBehavior :
    BaseBehavior
{
    public SdIsLinkedPropertyEditableBehavior(BaseViewModel viewModel) :
        base(viewModel)
    {
    }

    public override bool GetPropertyEnabled(string propertyName)
    {
        switch (propertyName)
        {
            case "Designator":
                // A true lock flag disables editing; the flag is read from the view model on every
                // call, so no state is cached here.
                return !GetPropertyValue<bool>("DesignatorLockPropertyValue");

            case "ModuleTitle":
                return !GetPropertyValue<bool>("ModuleTitleLockPropertyValue");

            default:
                return true;
        }
    }

    public override void UpdateDependentProperties(string propertyName)
    {
        switch (propertyName)
        {
            // Only these two lock flags trigger an update; other property changes are ignored
            // here.
            case "DesignatorLockPropertyValue":
                UpdatePropertyEnabled("Designator");
                break;
            case "ModuleTitleLockPropertyValue":
                UpdatePropertyEnabled("ModuleTitle");
                break;
        }
    }
}
