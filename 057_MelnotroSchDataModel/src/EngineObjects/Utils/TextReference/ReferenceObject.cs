using RT_Workspace;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference
{
  /// <summary>
  /// A referenced component part or net, known by its schematic handle.
  /// </summary>
  internal class ReferenceObject : IReferenceObject
  {
    private readonly string schHandle;

    public ReferenceObject(string schHandle)
    {
      this.schHandle = schHandle;
    }

    public string SchHandle()
    {
      return schHandle;
    }
  }
}
