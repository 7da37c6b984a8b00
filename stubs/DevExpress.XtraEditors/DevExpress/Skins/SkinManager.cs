// Stand-in for DevExpress.Skins.SkinManager: whether forms draw their own skinned title bars.
namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static bool FormSkinsEnabled { get; private set; }

        public static void EnableFormSkins()
        {
            FormSkinsEnabled = true;
        }
    }
}
