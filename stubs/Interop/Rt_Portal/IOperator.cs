// Stand-in for the host's interop interface Rt_Portal.IOperator.
namespace Rt_Portal
{
    public interface IOperator
    {
        string GetUserGUID();
    }
}
