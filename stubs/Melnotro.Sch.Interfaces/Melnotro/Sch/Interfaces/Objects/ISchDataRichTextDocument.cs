// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataRichTextDocument.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataRichTextDocument
    {
        void SetShowBorder(bool argValue);
    }
}
