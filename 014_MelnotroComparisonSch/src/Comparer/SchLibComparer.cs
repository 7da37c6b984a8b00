/*
 * Compares schematic library documents with the document comparer's properties plus the
 * AlwaysShowCD and ShowHiddenPins flags.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchLibComparer : SchDocumentComparer<ISch_Lib>
    {
        public SchLibComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            // Both flags are compared as the raw values returned by the library.
            RegisterProperty("AlwaysShowCD", obj => obj.GetState_AlwaysShowCD());
            RegisterProperty("ShowHiddenPins", obj => obj.GetState_ShowHiddenPins());
        }
    }
}
