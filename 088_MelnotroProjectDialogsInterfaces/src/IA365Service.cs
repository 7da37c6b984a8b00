/*
 * Declares one asynchronous sharing call taking a file, a preview file, title, comment, recipient
 * emails and a SharingControl, and yielding a string.
 */
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IA365Service
    {
        Task<string> ShareWithInvitationAsync(string pathToFile, string pathToPreviewFile,
            string title, string comment, string[] shareToEmails, SharingControl sharingControl);
    }
}
