/*
 * Completion object for an asynchronous template request. The producer fills TemplateList, then
 * calls SetSuccess or SetError. Either call records the outcome and invokes the callback given at
 * construction, passing this object. Before either call, IsSuccess is false and ErrorMessage is
 * empty.
 */
using System;
using System.Collections.Generic;
using Melnotro.TemplateManager.Common.Interfaces;

namespace Melnotro.TemplateManager.Common
{
    public class TemplatesAsyncResult : ITemplatesAsyncResult
    {
        private readonly Action<ITemplatesAsyncResult> callback;
        private readonly List<RT_Workspace.ITemplateInfo> templateList = new List<RT_Workspace.ITemplateInfo>();
        private bool isSuccess;
        private string errorMessage = string.Empty;

        public TemplatesAsyncResult(Action<ITemplatesAsyncResult> callback)
        {
            this.callback = callback;
        }

        public bool IsSuccess() => isSuccess;

        public string ErrorMessage() => errorMessage;

        /// <summary>
        /// Returns the same internal list on every call, not a copy; it is the only way to add
        /// templates to it.
        /// </summary>
        public List<RT_Workspace.ITemplateInfo> TemplateList() => templateList;

        public void SetSuccess() => Complete(true, string.Empty);

        public void SetError(string message) => Complete(false, message);

        private void Complete(bool success, string message)
        {
            isSuccess = success;
            errorMessage = message;
            // Each call to SetSuccess or SetError invokes the callback again. If the callback is
            // null, notification is skipped.
            callback?.Invoke(this);
        }
    }
}
