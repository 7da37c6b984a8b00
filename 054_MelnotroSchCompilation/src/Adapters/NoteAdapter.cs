using System.Collections.Generic;
using Melnotro.Sch.SignalCreator.Model;
using DMObjectInteraction.Interfaces;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>A note of a compiled sheet: a text frame shown as a note.</summary>
    public class NoteAdapter : TextFrameAdapter, INote
    {
        public NoteAdapter(Layer3Id id, string text, IReadOnlyList<ITextReferenceItem> textReferenceItems, DocumentAdapter ownerDocument)
            : base(id, text, textReferenceItems, ownerDocument)
        {
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eNote;

        public override string DM_LongDescriptorString() => "Note " + DM_Text();
    }
}
