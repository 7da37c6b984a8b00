using System.Collections.Generic;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A text frame of a compiled sheet, with the objects its text refers to (the references the
    /// text of the frame names, such as a designator or a net).
    /// </summary>
    public class TextFrameAdapter : BaseAdapter, ITextFrame
    {
        private readonly string text;
        private readonly IReadOnlyList<ITextReferenceItem> textReferenceItems;
        private readonly DocumentAdapter ownerDocument;

        public TextFrameAdapter(Layer3Id id, string text, IReadOnlyList<ITextReferenceItem> textReferenceItems, DocumentAdapter ownerDocument)
            : base(id)
        {
            this.text = text ?? string.Empty;
            this.textReferenceItems = textReferenceItems ?? new List<ITextReferenceItem>();
            this.ownerDocument = ownerDocument;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eTextFrame;

        public override string DM_LongDescriptorString() => "Text Frame " + text;

        public override IDocument DM_OwnerDocument() => ownerDocument;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.cTWorkspaceObject_Document;

        public string DM_Text() => text;

        public int DM_TextReferenceItemCount() => textReferenceItems.Count;

        public ITextReferenceItem DM_TextReferenceItems(int index) => textReferenceItems[index];
    }
}
