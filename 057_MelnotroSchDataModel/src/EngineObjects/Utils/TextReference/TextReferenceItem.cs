/*
 * Read-only record of one laid-out item that Process adds to a text frame. It holds the item's
 * rectangle, text position, display text, cross-probe command, handle and object type, plus
 * whether it is plain text and whether it is an unresolved reference. Each getter returns the
 * value given to the constructor.
 */
using rt_basic;
using RT_Workspace;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference
{
  public class TextReferenceItem : ITextReferenceItem
  {
    private readonly TRect rect;
    private readonly Basic.TPoint textPos;
    private readonly string text;
    private readonly string crossProbe;
    private readonly bool isOnlyText;
    private readonly bool error;
    private readonly TWorkspaceObjectId objectId;
    private readonly string schHandle;

    public TextReferenceItem(TRect rect, Basic.TPoint textPos, string text, string crossProbe, bool isOnlyText, bool error, string schHandle, TWorkspaceObjectId objectId)
    {
      this.rect = rect;
      this.textPos = textPos;
      this.text = text;
      this.crossProbe = crossProbe;
      this.isOnlyText = isOnlyText;
      this.error = error;
      this.objectId = objectId;
      this.schHandle = schHandle;
    }
    public TRect GetState_Rect()
    {
      return rect;
    }

    public Basic.TPoint GetState_TextPos()
    {
      return textPos;
    }

    public string GetState_Text()
    {
      return text;
    }

    public string GetState_CrossProbe()
    {
      return crossProbe;
    }

    /// <summary>
    /// Reports isOnlyText: true for plain text, false for a resolved or not-found reference.
    /// </summary>
    public bool GetState_IsText()
    {
      return isOnlyText;
    }

    /// <summary>
    /// In Process, true only for the NotFoundText items made when a reference does not resolve.
    /// </summary>
    public bool GetState_Error()
    {
      return error;
    }

    public TWorkspaceObjectId GetState_ObjectId()
    {
      return objectId;
    }

    public string GetState_SchHandle()
    {
      return schHandle;
    }
  }
}
