/*
 * Project snapshot that cannot change except for IsSharedWithMe, which UpdateIsSharedWithMe sets.
 * Equality and hashing use only ManagedProjectGUID, which holds the offline GUID for offline
 * projects.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Helpers;

namespace Melnotro.Comments.ServerModule
{
  public class ProjectInfo : IProjectInfo
  {

    public ProjectInfo(string managedProjectGuid, string serverGuid, 
      bool isSharedWithMe, bool isOffline, bool isFileless, bool isMultiboard)
    {
      ManagedProjectGUID = managedProjectGuid;
      ServerGUID = serverGuid;
      IsSharedWithMe = isSharedWithMe;
      IsOffline = isOffline;
      IsFileless = isFileless;
      IsMultiboard = isMultiboard;
    }
    
    public string ManagedProjectGUID { get; }
    
    public string ServerGUID { get; }

    public bool IsSharedWithMe { get; private set; }

    public bool IsOffline { get; }

    public bool IsFileless { get; }

    public bool IsMultiboard { get; }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(obj, this))
      {
        return true;
      }

      if (obj == null || !GetType().Equals(obj.GetType()))
      {
        return false;
      }

      var anotherProject = (ProjectInfo)obj;

      //offline/whatever else checks is excess here, because ManagedProjectGUID is unique
      return !string.IsNullOrEmpty(anotherProject.ManagedProjectGUID) &&
        anotherProject.ManagedProjectGUID.SameText(ManagedProjectGUID);
    }
    
    public override int GetHashCode()
    {
      return CommonHelper.GetHashCode(ManagedProjectGUID);
    }

    /// <summary>
    /// Equals and GetHashCode ignore this flag, so changing it leaves an instance valid as a
    /// dictionary key.
    /// </summary>
    public void UpdateIsSharedWithMe(bool isSharedWithMe)
    {
      IsSharedWithMe = isSharedWithMe;
    }
  }
}
