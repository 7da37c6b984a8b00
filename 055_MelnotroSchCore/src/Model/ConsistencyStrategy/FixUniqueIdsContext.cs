using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Interfaces;

namespace Melnotro.Sch.Core.Model.ConsistencyStrategy
{
  public class FixUniqueIdsContext : IFixUniqueIdsContext
  {
    /// <summary>
    /// Always upper case, so comparisons against it do not depend on the casing of the file name on
    /// disk.
    /// </summary>
    public string SheetName { get; }
    public string SheetUniqueIdFromProject { get; }
    
    public FixUniqueIdsContext(string sheetFilePath, string sheetUniqueIdFromProject)
    {
      // Always use upper case, even if original names are not. See O35058 for more details.
      SheetName = PathHelper.GetFileNameWithoutExtension(sheetFilePath).ToUpperInvariant();
      // May be an empty string for a new sheet; the strategy then leaves the sheet's own unique ID
      // alone.
      SheetUniqueIdFromProject = sheetUniqueIdFromProject;
    }
  }
}
