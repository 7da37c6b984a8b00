/*
 * Compares text frames, and is generic over any ISch_TextFrame so that comparers for derived frame
 * types can reuse it. It adds border, alignment, wrapping, clipping, margin, text and font to the
 * rectangle properties. It also adds the frame text as one more way to match objects.
 */
using System.Collections.Generic;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Sch.FontManagement;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    /// <summary>
    /// Comparer objects for text frames.
    /// Provides a rectangular area that can contain multi-line text.
    /// </summary>
    internal class SchTextFrameComparer<TObj> : SchRectangleComparer<TObj> where TObj : ISch_TextFrame
    {
        public SchTextFrameComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("ShowBorder", obj => obj.GetState_ShowBorder());
            RegisterProperty("Alignment", obj => obj.GetState_Alignment());
            RegisterProperty("WordWrap", obj => obj.GetState_WordWrap());
            RegisterProperty("ClipToRect", obj => obj.GetState_ClipToRect());
            RegisterProperty("TextMargin", obj => obj.GetState_TextMargin());
            RegisterProperty("Text", obj => obj.GetState_Text());
            // The stored font id is turned into a font object through FontManager, and
            // FontComparer is passed as the comparer for that value.
            RegisterProperty("Font", obj => FontManager.GetFont(obj.GetState_FontId()), obj => FontComparer);
        }

        /// <summary>
        /// Keeps every inherited matching method and appends one keyed on the frame text.
        /// </summary>
        protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
            => ConcatMatchingMethods(base.GetMatchingMethods(), obj => obj.GetState_Text());
    }
}
