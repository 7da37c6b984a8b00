using System;
using System.IO;
using System.Linq;
using Melnotro.Comments.Contracts.Services;

namespace Melnotro.Comments.ServerModule.Services
{
  /// <summary>
  /// Keeps each thread's design screenshot as a file named for the thread in the local cache
  /// folder, so it is downloaded once.
  /// </summary>
  public class DesignScreenshotService : IDesignScreenshotService
  {
    private readonly string cacheFolder;

    public DesignScreenshotService()
      : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Melnotro", "Comments", "Screenshots"))
    {
    }

    public DesignScreenshotService(string cacheFolder)
    {
      this.cacheFolder = cacheFolder;
    }

    /// <summary>
    /// Null when the thread has no cached screenshot.
    /// </summary>
    public byte[] GetCommentThreadDesignScreenshot(string threadId)
    {
      var path = GetPath(threadId);
      return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    /// <summary>
    /// Overwrites an earlier screenshot of the thread and returns the file's path.
    /// </summary>
    public string SaveCommentThreadDesignScreenshot(string threadId, byte[] data)
    {
      Directory.CreateDirectory(cacheFolder);
      var path = GetPath(threadId);
      File.WriteAllBytes(path, data);
      return path;
    }

    public void ClearCache()
    {
      if (Directory.Exists(cacheFolder))
      {
        Directory.Delete(cacheFolder, true);
      }
    }

    public long GetCacheSize()
    {
      return Directory.Exists(cacheFolder)
        ? new DirectoryInfo(cacheFolder).GetFiles().Sum(f => f.Length)
        : 0;
    }

    private string GetPath(string threadId)
    {
      return Path.Combine(cacheFolder, threadId + ".png");
    }
  }
}
