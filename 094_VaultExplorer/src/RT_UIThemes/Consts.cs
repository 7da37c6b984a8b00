/*
 * Holds six lowercase state-name strings as const values, which are copied into every assembly
 * that reads them at build time.
 */
namespace RT_UIThemes
{
    public class Consts
    {
        public const string cStateNormal = "normal";
        public const string cStateHover = "hover";
        public const string cStateActive = "active";
        public const string cStateActiveHot = "activehot";
        public const string cStateDisabled = "disabled";
        public const string cStatePressed = "pressed";
    }
}
