/*
 * Converts between a pair of vertical and horizontal alignment values and a TextJustification
 * value, in both directions. The forward table Mapping lists sixteen pairs: every pair with
 * Stretch on either axis maps to Manual, and the other nine map one-to-one to a named
 * justification. The static constructor derives ReverseMapping from that table, so the three
 * public lookups stay consistent with it. Looking up a pair or a justification that is not listed
 * throws KeyNotFoundException from the dictionary indexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public static class MapAlignmentToJustification
    {
        /// <summary>
        /// Mapping's field initializer runs before this body, so the table is already filled here.
        /// Manual entries are filtered out because seven keys share that value, and ToDictionary
        /// would throw on the duplicate key. Manual is then added back, pointing at
        /// Stretch/Stretch.
        /// </summary>
        static MapAlignmentToJustification()
        {
            ReverseMapping = Mapping.Where(e => !Equals(e.Value, TextJustification.Manual)).ToDictionary(e => e.Value, e => e.Key);
            ReverseMapping.Add(TextJustification.Manual, new AlignmentKey(AlignmentVertical.Stretch, AlignmentHorizontal.Stretch));
        }

        public static AlignmentVertical GetAlignmentVertical(TextJustification justification)
        {
            // Example: TopLeft gives Top. Manual always gives Stretch, whichever pair was used to
            // reach Manual.
            return ReverseMapping[justification].Vertical;
        }

        public static AlignmentHorizontal GetAlignmentHorizontal(TextJustification justification)
        {
            return ReverseMapping[justification].Horizontal;
        }

        public static TextJustification GetJustification(AlignmentVertical vertical, AlignmentHorizontal horizontal)
        {
            // Example: (Bottom, Stretch) gives Manual, and mapping Manual back yields (Stretch,
            // Stretch), so a round trip does not restore the original pair. (Top, Left) gives
            // TopLeft and maps back to the same pair.
            var key = new AlignmentKey(vertical, horizontal);
            return Mapping[key];
        }
        /// <summary>
        /// Dictionary key holding the two values in a Tuple. Equals and GetHashCode defer to the
        /// tuple, so two keys built from the same pair are equal and hash alike.
        /// </summary>
        private struct AlignmentKey
        {
            private readonly Tuple<AlignmentVertical, AlignmentHorizontal> typleKey;

            public AlignmentKey(AlignmentVertical vertical, AlignmentHorizontal horizontal)
            {
                typleKey = new Tuple<AlignmentVertical, AlignmentHorizontal>(vertical, horizontal);
            }

            public AlignmentHorizontal Horizontal => typleKey.Item2;
            public AlignmentVertical Vertical => typleKey.Item1;

            public override int GetHashCode()
            {
                return typleKey.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                if (!(obj is AlignmentKey))
                    return false;
                return Equals(typleKey, ((AlignmentKey)obj).typleKey);
            }
        }

        private static readonly Dictionary<AlignmentKey, TextJustification> Mapping = new Dictionary<AlignmentKey, TextJustification>
        {
            { new AlignmentKey(AlignmentVertical.Stretch, AlignmentHorizontal.Stretch), TextJustification.Manual },
            { new AlignmentKey(AlignmentVertical.Bottom, AlignmentHorizontal.Stretch), TextJustification.Manual },
            { new AlignmentKey(AlignmentVertical.Top, AlignmentHorizontal.Stretch), TextJustification.Manual },
            { new AlignmentKey(AlignmentVertical.Center, AlignmentHorizontal.Stretch), TextJustification.Manual },
            { new AlignmentKey(AlignmentVertical.Stretch, AlignmentHorizontal.Left), TextJustification.Manual },
            { new AlignmentKey(AlignmentVertical.Stretch, AlignmentHorizontal.Center), TextJustification.Manual },
            { new AlignmentKey(AlignmentVertical.Stretch, AlignmentHorizontal.Right), TextJustification.Manual },
            { new AlignmentKey(AlignmentVertical.Bottom, AlignmentHorizontal.Left), TextJustification.BottomLeft },
            { new AlignmentKey(AlignmentVertical.Center, AlignmentHorizontal.Left), TextJustification.CenterLeft },
            { new AlignmentKey(AlignmentVertical.Top, AlignmentHorizontal.Left), TextJustification.TopLeft },
            { new AlignmentKey(AlignmentVertical.Bottom, AlignmentHorizontal.Center), TextJustification.BottomCenter },
            { new AlignmentKey(AlignmentVertical.Center, AlignmentHorizontal.Center), TextJustification.CenterCenter },
            { new AlignmentKey(AlignmentVertical.Top, AlignmentHorizontal.Center), TextJustification.TopCenter },
            { new AlignmentKey(AlignmentVertical.Bottom, AlignmentHorizontal.Right), TextJustification.BottomRight },
            { new AlignmentKey(AlignmentVertical.Center, AlignmentHorizontal.Right), TextJustification.CenterRight },
            { new AlignmentKey(AlignmentVertical.Top, AlignmentHorizontal.Right), TextJustification.TopRight }
        };
        private static readonly Dictionary<TextJustification, AlignmentKey> ReverseMapping;
    }
}
