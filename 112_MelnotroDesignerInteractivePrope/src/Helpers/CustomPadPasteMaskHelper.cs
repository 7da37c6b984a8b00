/*
 * Caches, once when the class is first used, whether the PCB side supports custom pad paste masks.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public static class CustomPadPasteMaskHelper
    {
        public static bool IsCustomPadPasteMaskSupported { get; }

        static CustomPadPasteMaskHelper()
        {
            IsCustomPadPasteMaskSupported	= PcbHelper.IsCustomPadPasteMaskSupported();
        }
    }
}
