// Stand-in for DevExpress.Utils.DefaultBoolean: a yes, no or inherit switch.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
