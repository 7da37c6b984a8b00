/*
 * Builds a fixed table of ten gray palettes once per application domain and exposes it as a shared
 * static list. Each PaletteBrush gets a main brush, a grayscale brush and six further brushes, all
 * parsed from hex strings by BrushConverter. The static field initializer calls GetPaletteBrushes
 * before Palettes is first read, so the whole table is ready before any caller sees it, including
 * the freezing of the inner Brushes entries.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// Has no instance members; all use goes through the static Palettes field.
    /// </summary>
    public class GrayScalePalettes
    {
        /// <summary>
        /// readonly fixes only the reference. The List and its PaletteBrush objects are one shared
        /// instance seen by every reader, so adding, removing or reordering entries affects all
        /// callers. If any conversion in GetPaletteBrushes threw, the first access would fail with
        /// a TypeInitializationException wrapping the original exception.
        /// </summary>
        public static readonly List<PaletteBrush> Palettes = GetPaletteBrushes();

        #region Helper methods

        /// <summary>
        /// Creates the ten palettes, freezes the brushes inside each palette's Brushes list and
        /// returns the list. Being private, it runs only from the Palettes initializer.
        /// </summary>
        private static List<PaletteBrush> GetPaletteBrushes()
        {
            // Palettes run from darkest to lightest. The main brushes rise by 0x04 per channel,
            // from #080808 to #2c2c2c, and each grayscale brush is slightly lighter than its main
            // brush (#0a0a0a beside #080808). Every string has equal red, green and blue, so each
            // brush is a neutral gray. An index into Palettes therefore selects a step, and
            // inserting an entry shifts every later index.
            var paletteBrushes = new List<PaletteBrush>
            {
                new PaletteBrush
                {
                    // BrushConverter.ConvertFrom parses a #rrggbb string into a fully opaque
                    // SolidColorBrush and returns it as object, hence the cast. A malformed string
                    // would throw here, during type initialization. Within each palette, the first
                    // five Brushes entries climb in steps of about 0x29 (#303030, #595959,
                    // #828282, #ababab, #d4d4d4), and the sixth sits next to the fifth (#d2d2d2).
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#080808"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#0a0a0a"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#303030"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#595959"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#828282"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#ababab"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#d4d4d4"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#d2d2d2"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#0c0c0c"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#0f0f0f"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#353535"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#5d5d5d"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#868686"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#afafaf"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#d8d8d8"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#d7d7d7"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#101010"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#141414"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#393939"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#616161"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#8a8a8a"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#b3b3b3"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#dcdcdc"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#dcdcdc"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#141414"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#191919"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#3d3d3d"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#666666"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#8e8e8e"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#b7b7b7"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#e0e0e0"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#e1e1e1"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#181818"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#1e1e1e"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#414141"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#6a6a6a"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#929292"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#bbbbbb"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#e4e4e4"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#e6e6e6"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#1c1c1c"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#232323"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#454545"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#6e6e6e"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#969696"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#bfbfbf"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#e8e8e8"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#ebebeb"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#202020"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#282828"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#494949"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#727272"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#9b9b9b"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#c3c3c3"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#ececec"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#f0f0f0"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#242424"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#2d2d2d"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#4d4d4d"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#767676"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#9f9f9f"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#c7c7c7"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#f0f0f0"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#f5f5f5"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#282828"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#323232"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#515151"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#7a7a7a"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#a3a3a3"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#cccccc"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#f4f4f4"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#fafafa"),
                    },
                },
                new PaletteBrush
                {
                    MainBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#2c2c2c"),
                    GrayscaleBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#373737"),
                    Brushes = new List<Brush>
                    {
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#555555"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#7e7e7e"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#a7a7a7"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#d0d0d0"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#f8f8f8"),
                        (SolidColorBrush)new BrushConverter().ConvertFrom("#ffffff"),
                    },
                },
            };

            // Freezing makes each brush read-only and usable from threads other than the one that
            // created it. MainBrush and GrayscaleBrush are not part of this loop; only the entries
            // of each Brushes list are visited.
            foreach (var paletteBrush in paletteBrushes)
            {
                // Every element reached here was created by BrushConverter above, so each one is a
                // SolidColorBrush and none is null.
                foreach (Brush brush in paletteBrush.Brushes)
                {
                    // After Freeze, setting Color or any other property on one of these brushes
                    // throws InvalidOperationException. Code that wants a variant must Clone the
                    // brush first, which yields an unfrozen copy.
                    brush.Freeze();
                }
            }

            // The caller stores this list in the static field, so it is built only once.
            return paletteBrushes;
        }

        #endregion
    }
}
