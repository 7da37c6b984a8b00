// Stand-in for the host's Melnotro.Sch.Interfaces.Core.IUnhandledExceptionConsumer.
namespace Melnotro.Sch.Interfaces.Core
{
    public interface IUnhandledExceptionConsumer
    {
        void Process(System.Exception ex);
    }
}
