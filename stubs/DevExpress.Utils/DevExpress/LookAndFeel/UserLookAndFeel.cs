// Stand-in for DevExpress.LookAndFeel.UserLookAndFeel: the application's skin settings.
namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
    }
}
