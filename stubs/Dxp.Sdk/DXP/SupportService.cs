// Stand-in for the host SDK's DXP.SupportService: the base of objects that tell the host which services they support.
namespace DXP
{
    public abstract class SupportService
    {
        public bool SupportsService(string argServiceName) => SupportsServiceImpl(argServiceName);

        protected virtual bool SupportsServiceImpl(string argServiceName) => false;
    }
}
