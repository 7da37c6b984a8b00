/*
 * Extends component info with parameter and parameter-visibility strings, exposed both as settable
 * properties and as GetState_ accessors for IComponentFullInfo.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.ImportExport.Types
{
  public class SchDataComponentFullInfo : SchDataComponentInfo, IComponentFullInfo, IComponentInfo
  {
    private string parameters;
    private string parametersVisibility;

    public string Parameters
    {
      get => this.parameters;
      set => this.parameters = value;
    }

    public string ParametersVisibility
    {
      get => this.parametersVisibility;
      set => this.parametersVisibility = value;
    }

    /// <summary>
    /// Both strings start empty rather than null, so the getters return an empty string until a
    /// value is set.
    /// </summary>
    public SchDataComponentFullInfo(int multiPartNamingMethod)
      : base(multiPartNamingMethod)
    {
      this.parameters = string.Empty;
      this.parametersVisibility = string.Empty;
    }

    public string GetState_Parameters() => this.parameters;

    public string GetState_ParametersVisibility() => this.parametersVisibility;
  }
}
