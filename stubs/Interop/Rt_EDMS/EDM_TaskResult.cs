// Stand-in for the host's interop class Rt_EDMS.EDM_TaskResult: what an asynchronous vault call gives back.
namespace Rt_EDMS
{
    public class EDM_TaskResult<T>
    {
        public EDM_TaskResult(T outputData)
        {
            OutputData = outputData;
        }

        public T OutputData { get; }
    }
}
