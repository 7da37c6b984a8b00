/*
 * Builds the lists of value and caption pairs that property views show for six PCB and schematic
 * enumerations, and turns an enum value back into its caption. A static constructor calls one
 * private builder per enum and stores each list in a dictionary keyed by the enum's type. Each
 * public list property indexes that dictionary, so every caller gets the same shared collection
 * instance, not a copy. Each caption getter passes its list and value to one shared linear search.
 * Because the lists are observable and shared, a change made through one view is seen by every
 * other view bound to the same list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;
using Rt_Schematic;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Resources
{
    public static class ViewEnumerations
    {
        /// <summary>
        /// Keys are the enum types registered in the static constructor. The public properties only
        /// read this map after that, so indexing it with an unregistered type would throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Type, ObservableCollection<DecorationData>> enumerationViews = new Dictionary<Type, ObservableCollection<DecorationData>>();

        /// <summary>
        /// Runs once, before the first use of any member. Dictionary.Add throws on a duplicate key,
        /// so each enum type can be registered only once. If any builder throws here, the type
        /// fails to initialize and every later use of the class throws TypeInitializationException.
        /// </summary>
        static ViewEnumerations()
        {
            enumerationViews.Add(typeof(TTextAutoposition), GetPcbTextAutoPosition());
            enumerationViews.Add(typeof(StrokeFontStyle), GetPcbStrokeFontStyle());

            enumerationViews.Add(typeof(TRotationBy90), GetSchRotationBy90());
            enumerationViews.Add(typeof(TPinTextRotationAnchor), GetSchPinTextRotationAnchor());
            enumerationViews.Add(typeof(TPortArrowStyle), GetSchPortArrowStyle());
            enumerationViews.Add(typeof(TPortIO), GetSchPortIO());
        }
        
        /// <summary>
        /// Returns the instance stored at start-up. Adding, removing or editing its items changes
        /// the list for every consumer.
        /// </summary>
        public static ObservableCollection<DecorationData> PcbTextAutoPosition => enumerationViews[typeof(TTextAutoposition)];

        /// <summary>
        /// Returns null when the value has no entry in the list, for example an integer cast to the
        /// enum that matches no member.
        /// </summary>
        public static string GetCaptionPcbTextAutoPosition(TTextAutoposition textAutoposition)
        {
            return GetCaptionByEnum(PcbTextAutoPosition, textAutoposition);
        }

        /// <summary>
        /// Entries appear in the order written here, which is the order a bound list shows them.
        /// </summary>
        private static ObservableCollection<DecorationData> GetPcbTextAutoPosition()
        {
            return new ObservableCollection<DecorationData>
            {
                new DecorationData()
                {
                    // Captions use "Below" for the members named Bottom. For example,
                    // autopos_LeftBottom is shown as "Left-Below".
                    Selector = TTextAutoposition.autopos_Manual,
                    Caption = "Manual"
                },
                new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_LeftAbove,
                    Caption = "Left-Above"
                },
                 new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_LeftCenter,
                    Caption = "Left-Center"
                },
                  new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_LeftBottom,
                    Caption = "Left-Below"
                },
                  new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_CenterAbove,
                    Caption = "Center-Above"
                },
                  new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_Center,
                    Caption = "Center"
                },
                  new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_CenterBottom,
                    Caption = "Center-Below"
                },
                  new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_RightAbove,
                    Caption = "Right-Above"
                },
                  new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_RightCenter,
                    Caption = "Right-Center"
                },
                  new DecorationData()
                {
                    Selector = TTextAutoposition.autopos_RightBottom,
                    Caption = "Right-Below"
                }
            };
        }

        /// <summary>
        /// Same shared-instance rule as the other list properties: there is one list per enum for
        /// the whole process.
        /// </summary>
        public static ObservableCollection<DecorationData> PcbStrokeFontStyle => enumerationViews[typeof(StrokeFontStyle)];

        public static string GetCaptionPcbStrokeFontStyle(StrokeFontStyle strokeFontStyle)
        {
            // Null for any style value not among the three entries below.
            return GetCaptionByEnum(PcbStrokeFontStyle, strokeFontStyle);
        }

        private static ObservableCollection<DecorationData> GetPcbStrokeFontStyle()
        {
            return new ObservableCollection<DecorationData>
            {
                new DecorationData()
                {
                    Selector = StrokeFontStyle.Default,
                    Caption = "Default"
                },
                new DecorationData()
                {
                    Selector = StrokeFontStyle.SansSerif,
                    Caption = "Sans Serif"
                },
                new DecorationData()
                {
                    Selector = StrokeFontStyle.Serif,
                    Caption = "Serif"
                }
            };
        }

        /// <summary>
        /// Shared list of the four quarter-turn rotations.
        /// </summary>
        public static ObservableCollection<DecorationData> SchRotationBy90 => enumerationViews[typeof(TRotationBy90)];

        public static string GetCaptionSchRotationBy90(TRotationBy90 rotation)
        {
            // For example, TRotationBy90.bRotate180 walks past the first two entries and yields
            // "180°". Any other value yields null.
            return GetCaptionByEnum(SchRotationBy90, rotation);
        }

        private static ObservableCollection<DecorationData> GetSchRotationBy90()
        {
            // Captions are written with a degree sign. Only these four values have captions.
            return new ObservableCollection<DecorationData>
            {
                new DecorationData() { Selector = TRotationBy90.bRotate0, Caption = "0°" },
                new DecorationData() { Selector = TRotationBy90.bRotate90, Caption = "90°" },
                new DecorationData() { Selector = TRotationBy90.bRotate180, Caption = "180°" },
                new DecorationData() { Selector = TRotationBy90.bRotate270, Caption = "270°" },
            };
        }

        public static ObservableCollection<DecorationData> SchPinTextRotationAnchor => enumerationViews[typeof(TPinTextRotationAnchor)];

        public static string GetCaptionSchPinTextRotationAnchor(TPinTextRotationAnchor anchor)
        {
            // Only the two listed anchors map to captions. Any other value yields null.
            return GetCaptionByEnum(SchPinTextRotationAnchor, anchor);
        }

        private static ObservableCollection<DecorationData> GetSchPinTextRotationAnchor()
        {
            return new ObservableCollection<DecorationData>
            {
                new DecorationData() { Selector = TPinTextRotationAnchor.ptra_Pin, Caption = "Pin" },
                new DecorationData() { Selector = TPinTextRotationAnchor.ptra_Component, Caption = "Component" }
            };
        }

        /// <summary>
        /// The list is grouped with the horizontal styles first and then the vertical ones. Callers
        /// relying on the item order depend on that grouping.
        /// </summary>
        public static ObservableCollection<DecorationData> SchPortArrowStyle => enumerationViews[typeof(TPortArrowStyle)];

        public static string GetCaptionSchPortArrowStyle(TPortArrowStyle style)
        {
            return GetCaptionByEnum(SchPortArrowStyle, style);
        }

        private static ObservableCollection<DecorationData> GetSchPortArrowStyle()
        {
            // Each axis has its own "None" entry, so the two no-arrow values stay distinct in the
            // list.
            return new ObservableCollection<DecorationData>
            {
                new DecorationData() { Selector = TPortArrowStyle.pasNone_Horizontal, Caption = "None (Horizontal)" },
                new DecorationData() { Selector = TPortArrowStyle.pasLeft, Caption = "Left" },
                new DecorationData() { Selector = TPortArrowStyle.pasRight, Caption = "Right" },
                new DecorationData() { Selector = TPortArrowStyle.pasLeftRight, Caption = "Left & Right" },
                new DecorationData() { Selector = TPortArrowStyle.pasNone_Vertical, Caption = "None (Vertical)" },
                new DecorationData() { Selector = TPortArrowStyle.pasTop, Caption = "Top" },
                new DecorationData() { Selector = TPortArrowStyle.pasBottom, Caption = "Bottom" },
                new DecorationData() { Selector = TPortArrowStyle.pasTopBottom, Caption = "Top & Bottom" }
            };
        }

        public static ObservableCollection<DecorationData> SchPortIO => enumerationViews[typeof(TPortIO)];

        public static string GetCaptionSchPortIO(TPortIO portIo)
        {
            // For example, TPortIO.Input is checked against Unspecified, then Output, then Input,
            // and "Input" is returned.
            return GetCaptionByEnum(SchPortIO, portIo);
        }

        private static ObservableCollection<DecorationData> GetSchPortIO()
        {
            // Bidirect is shown with its full word "Bidirectional".
            return new ObservableCollection<DecorationData>
            {
                new DecorationData() { Selector = TPortIO.Unspecified, Caption = "Unspecified" },
                new DecorationData() { Selector = TPortIO.Output, Caption = "Output" },
                new DecorationData() { Selector = TPortIO.Input, Caption = "Input" },
                new DecorationData() { Selector = TPortIO.Bidirect, Caption = "Bidirectional" }
            };
        }

        /// <summary>
        /// Does a linear search, fine for lists of at most ten entries. object.Equals handles a
        /// null on either side and otherwise defers to the value's own Equals. For a boxed enum,
        /// that needs both the same enum type and the same value. So a value of one enum never
        /// matches a selector of another, even when their underlying numbers agree.
        /// </summary>
        private static string GetCaptionByEnum(ObservableCollection<DecorationData> enumerations, object enumItem)
        {
            // FirstOrDefault gives null when nothing matches, and the null-conditional turns that
            // into a null caption instead of an exception. If two entries shared a selector, the
            // first one's caption would win.
            return enumerations.FirstOrDefault(p => object.Equals(p.Selector, enumItem))?.Caption;
        }
    }
}
