using System.Collections.Generic;

namespace Melnotro.TemplateManager.Common.Interfaces
{
    /// <summary>
    /// A template list that fills on a worker task; the callback runs once it is complete.
    /// </summary>
    public interface ITemplatesAsyncResult
    {
        bool IsSuccess();
        string ErrorMessage();
        List<RT_Workspace.ITemplateInfo> TemplateList();
    }
}
