/*
 * Holds one part's annotation data as plain settable properties with no logic: a band id, optional
 * old and new part ids, and designator, physical designator, record and lock values kept
 * separately for the old and new annotation.
 */
namespace Melnotro.Sch.Compilation.Adapters
{
  public class PartAnnotationOptions
  {
    public int BandId
    {
      get;
      set;
    }

    /// <summary>
    /// Nullable, so an unset id stays null instead of defaulting to zero as BandId does.
    /// </summary>
    public int? OldPartId
    {
      get;
      set;
    }

    public int? NewPartId
    {
      get;
      set;
    }

    public bool HasDesignatorRecord
    {
      get;
      set;
    }

    public bool DesignatorLocked
    {
      get;
      set;
    }

    // Old annotation

    public string OldDesignator
    {
      get;
      set;
    }

    public string OldPhysicalDesignator
    {
      get;
      set;
    }

    public bool OldHasDesignatorRecord
    {
      get;
      set;
    }

    // New annotation

    public string NewDesignator
    {
      get;
      set;
    }

    public string NewPhysicalDesignator
    {
      get;
      set;
    }

    public bool NewHasDesignatorRecord
    {
      get;
      set;
    }

    public bool NewDesignatorLocked
    {
      get;
      set;
    }
  }
}
