/*
 * Compares text labels. It adds orientation, mirroring, text, URL, font and justification to the
 * graphical-object comparer's properties. It also extends matching with location and text keys.
 * The hyperlink and net label comparers reuse this unchanged.
 */
using System;
using System.Collections.Generic;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Sch.Converters;
using Melnotro.Comparison.Sch.FontManagement;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchLabelComparer<TObj>: SchGraphicalObjectComparer<TObj> where TObj : ISch_Label
    {
        public SchLabelComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("Rotation", obj => obj.GetState_Orientation());
            RegisterProperty("IsMirrored", obj => obj.GetState_IsMirrored());
            RegisterProperty("Text", obj => obj.GetState_Text());
            RegisterProperty("Url", obj => Helper.GetUrl(obj));
            // The font id is resolved through the shared font manager and compared with the shared
            // font comparer. The resolved font is compared, not the numeric id.
            RegisterProperty("Font", obj => FontManager.GetFont(obj.GetState_FontId()), obj => FontComparer);
            RegisterProperty("Justification", obj => obj.GetState_Justification());
        }

        protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
        {
            // Adds two keys to the inherited matching methods: the location converted to a string,
            // and the label text.
            return ConcatMatchingMethods(base.GetMatchingMethods(), new MatchingMethodsProvider<TObj>.MatchingMethod(obj => SchLocationConverter.ToString(obj.GetState_Location())), new MatchingMethodsProvider<TObj>.MatchingMethod(obj => obj.GetState_Text()));
        }
    }
}
