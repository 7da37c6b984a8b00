/*
 * Compares notes with the text-frame comparer's properties plus the note's author and whether it
 * is collapsed.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchNoteComparer : SchTextFrameComparer<ISch_Note>
    {
        public SchNoteComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("Author", obj => obj.GetState_Author());
            RegisterProperty("Collapsed", obj => obj.GetState_Collapsed());
        }
    }
}
