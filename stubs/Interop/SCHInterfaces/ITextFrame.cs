// Stand-in for the host's interop interface SCHInterfaces.ITextFrame.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ITextFrame : IGraphicalObject
    {
        bool GetState_ClipToRect();
        bool GetState_ShowBorder();
        bool GetState_WordWrap();
        uint GetState_TextColor();
        THorizontalAlign GetState_Alignment();
        TLocation GetState_Corner();
        string GetState_DisplayString();
        int GetState_FontId();
        bool GetState_IsSolid();
        int GetState_LastMouseOverRect();
        TSize GetState_LineWidth();
        int GetState_TextMargin();
        RT_Workspace.ITextReferenceItem GetState_TextReferenceItem(int index);
        int GetState_TextReferenceItemCount();
        bool HasAnyReferenceItems();
    }
}
