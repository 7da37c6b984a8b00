/*
 * Holds a component's descriptive text and counts as settable properties mirrored by GetState_
 * accessors for IComponentInfo. Part names are built through SchDataUtils using a naming method
 * fixed at construction.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.ImportExport.Types
{
  public class SchDataComponentInfo : IComponentInfo
  {
    private string aliasName;
    private string componentName;
    private string description;
    /// <summary>
    /// Has no setter, so the naming method used by GetPartName stays as given to the constructor.
    /// </summary>
    private int multiPartNamingMethod;
    private int offset;
    private int partCount;

    public string AliasName
    {
      get => this.aliasName;
      set => this.aliasName = value;
    }

    public string ComponentName
    {
      get => this.componentName;
      set => this.componentName = value;
    }

    public string Description
    {
      get => this.description;
      set => this.description = value;
    }

    public int Offset
    {
      get => this.offset;
      set => this.offset = value;
    }

    public int PartCount
    {
      get => this.partCount;
      set => this.partCount = value;
    }

    /// <summary>
    /// Strings start empty and the counts start at zero, so a fresh instance holds no null text.
    /// </summary>
    public SchDataComponentInfo(int multiPartNamingMethod)
    {
      this.multiPartNamingMethod = multiPartNamingMethod;
      this.aliasName = string.Empty;
      this.componentName = string.Empty;
      this.description = string.Empty;
      this.offset = 0;
      this.partCount = 0;
    }

    /// <summary>
    /// Delegates to SchDataUtils.BuildPartName with the stored naming method, so the result depends
    /// only on the part number and that method.
    /// </summary>
    public string GetPartName(int argPartNumber)
    {
      return SchDataUtils.BuildPartName(argPartNumber, this.multiPartNamingMethod);
    }

    public string GetState_AliasName() => this.aliasName;

    public string GetState_CompName() => this.componentName;

    public string GetState_Description() => this.description;

    public int GetState_Offset() => this.offset;

    public int GetState_PartCount() => this.partCount;
  }
}
