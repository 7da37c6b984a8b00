using Melnotro.Comments.Contracts.Services;

namespace Melnotro.Comments.ServerModule
{
  /// <summary>
  /// The comments data kept on disk for offline use: the design screenshots.
  /// </summary>
  public class CacheManager
  {
    private readonly IDesignScreenshotService designScreenshotService;

    public CacheManager(IDesignScreenshotService designScreenshotService)
    {
      this.designScreenshotService = designScreenshotService;
    }

    public void ClearCache()
    {
      designScreenshotService.ClearCache();
    }

    public long GetCacheSize()
    {
      return designScreenshotService.GetCacheSize();
    }
  }
}
