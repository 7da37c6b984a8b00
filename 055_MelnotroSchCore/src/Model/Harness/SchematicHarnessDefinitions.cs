using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Data.Project.Harness;

namespace Melnotro.Sch.Core.Model.Harness
{
  /// <summary>
  /// The harness definitions of a sheet, read from the harness file beside it. While file updates
  /// are enabled (the sheet is open) a refresh reads the file again; otherwise the definitions
  /// read last stay.
  /// </summary>
  public class SchematicHarnessDefinitions : SchematicHarnessDefinitionsStatic
  {
    private readonly SchematicData schematic;
    private string harnessFilePath = string.Empty;
    private bool harnessFileUpdatesEnabled;

    public SchematicHarnessDefinitions(SchematicData schematic) : base(null)
    {
      this.schematic = schematic;
      harnessFilePath = schematic.GetFilePath().ChangeToHarnessFilePath();
      ReadHarnessFile();
    }

    public override string GetHarnessFilePath()
    {
      return harnessFilePath;
    }

    public override void RefreshHarnessFilePath()
    {
      var newHarnessFilePath = schematic.GetFilePath().ChangeToHarnessFilePath();
      if (newHarnessFilePath == harnessFilePath) return;
      harnessFilePath = newHarnessFilePath;
      ReadHarnessFile();
    }

    public override void EnableHarnessFileUpdates()
    {
      harnessFileUpdatesEnabled = true;
      ReadHarnessFile();
    }

    public override void DisableHarnessFileUpdates()
    {
      harnessFileUpdatesEnabled = false;
    }

    public override bool RefreshHarnessDefinitions()
    {
      return harnessFileUpdatesEnabled && ReadHarnessFile();
    }

    private bool ReadHarnessFile()
    {
      if (string.IsNullOrEmpty(harnessFilePath) || !System.IO.File.Exists(harnessFilePath))
      {
        HarnessDefs = NoHarnessDefs;
        return false;
      }

      HarnessDefs = HarnessDefinitionsUtils.CollectHarnessDefinitions(harnessFilePath);
      return true;
    }
  }
}
