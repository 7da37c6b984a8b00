// Stand-in for the host's Melnotro.Edp.Classes.Utils.AsyncCallbackDxp: hands a finished host request's result to a .NET method.
using System;
using Rt_EDMS;

namespace Melnotro.Edp.Classes.Utils
{
    public class AsyncCallbackDxp : IEDM_AsyncCallback
    {
        private readonly Action<object> callback;

        public AsyncCallbackDxp(Action<object> callback)
        {
            this.callback = callback;
        }

        public void HandleResult(IEDM_AsyncResult result) => callback(result);
    }
}
