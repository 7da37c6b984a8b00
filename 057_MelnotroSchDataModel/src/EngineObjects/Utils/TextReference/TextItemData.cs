/*
 * Working record for one run of frame text during layout. The constructor arguments say what the
 * run refers to, and Rect and TextPos are filled in later by the layout steps.
 */
using rt_basic;
using RT_Workspace;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference
{
  internal class TextItemData
  {
    public TextItemData(string text,
      string schHandle = null,
      string crossProbe = null,
      bool isOnlyText = true,
      bool error = false,
      TWorkspaceObjectId objectId = TWorkspaceObjectId.RWOB_NONE)
    {
      Text = text;
      CrossProbe = crossProbe;
      IsOnlyText = isOnlyText;
      Error = error;
      ObjectId = objectId;
      SchHandle = schHandle;
    }

    /// <summary>
    /// Settable because layout trims the text and splitting shortens it to its head.
    /// </summary>
    public string Text { get; set; }

    public TRect Rect { get; set; }

    public string CrossProbe { get; }

    public Basic.TPoint TextPos { get; set; }

    public bool IsOnlyText { get; }

    public bool Error { get; }

    public TWorkspaceObjectId ObjectId { get; }

    public string SchHandle { get; }

    public override string ToString()
    {
      return Text;
    }
  }
}
