// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataTextFrame.
using System.Collections.Generic;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataTextFrame : ISchDataRectangle
    {
        string GetText();
        void SetText(string argValue);
        void SetAlignment(THorizontalAlign argValue);
        void SetClipToRect(bool argValue);
        void SetFontID(int argValue);
        void SetShowBorder(bool argValue);
        void SetTextColor(uint argValue);
        void SetTextMargin(int argValue);
        void SetWordWrap(bool argValue);
        IReadOnlyList<ITextReferenceItem> TextReferenceItems();
        IReadOnlyDictionary<TWorkspaceObjectId, int> GetReferencesByObjectId();
    }
}
