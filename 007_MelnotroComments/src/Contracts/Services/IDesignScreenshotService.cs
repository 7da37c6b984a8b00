/*
 * Caches design screenshots as byte arrays keyed by thread id; the cache can be cleared and its
 * size queried.
 */
namespace Melnotro.Comments.Contracts.Services
{
    public interface IDesignScreenshotService
    {
        void ClearCache();

        byte[] GetCommentThreadDesignScreenshot(string threadId);

        string SaveCommentThreadDesignScreenshot(string threadId, byte[] data);

        long GetCacheSize();
    }
}
