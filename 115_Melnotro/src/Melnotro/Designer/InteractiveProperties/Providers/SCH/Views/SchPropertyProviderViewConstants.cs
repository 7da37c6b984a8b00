/*
 * Holds a shared placeholder string shown when no harness type is selected.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public static class SchPropertyProviderViewConstants
    {
        public const string NoHarnessTypeSelected = "[No Harness Type]";
    }
}
