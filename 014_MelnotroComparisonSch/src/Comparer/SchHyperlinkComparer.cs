/*
 * Compares hyperlinks using only the properties and matching methods inherited from the label
 * comparer, and adds none of its own.
 */
using Rt_Schematic;
using System.Collections.Generic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchHyperlinkComparer : SchLabelComparer<ISch_Hyperlink>
    {
        public SchHyperlinkComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
        }
    }
}
