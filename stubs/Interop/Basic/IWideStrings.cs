// Stand-in for the host's interop interface Basic.IWideStrings.
namespace Basic
{
    public interface IWideStrings
    {
    }
}
