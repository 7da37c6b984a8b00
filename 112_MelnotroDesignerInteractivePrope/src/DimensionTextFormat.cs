/*
 * Builds the choices for the text format of PCB dimensions, in linear, unit-style and angular
 * variants. Each variant keeps a fixed array of format strings. CreateTextFormatWrappers turns
 * every string into a wrapper whose display text is that format rendered for the current dimension
 * by one shared dimension-utility object. The empty TextFormatNone entry is labelled "None"
 * instead of being rendered. Original also converts between its format strings and TUnitStyle
 * values, and FindWrapper finds the wrapper for a stored format string in an existing list.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using global::System.Collections.Generic;
    using global::System.Linq;

    using Melnotro.Designer.InteractiveProperties.Common;
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.DataModel;

    using RT_PCB;

    using DimensionUtils = global::DimensionUtils.IPCB_DimensionUtils;

    public static class DimensionTextFormat
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every nested class for
        /// rendering formats.
        /// </summary>
        private static readonly DimensionUtils DimensionUtils = PcbDotNetHelpers.Factory.CreateDimensionUtils();

        /// <summary>
        /// The empty string marks the choice of no text format; the CreateTextFormatWrapper methods
        /// of Linear and Angular test for it before calling the renderer.
        /// </summary>
        public const string TextFormatNone = "";
        public const string TextFormatNoneDisplayName = "None";

        public static BaseWrapper<string> FindWrapper(this WrapperList<BaseWrapper<string>> wrapperList, string value)
        {
            return wrapperList.FirstOrDefault(wrapper =>
            {
                // string.Equals compares ordinally, so format strings must match exactly,
                // including case and spacing; a null value matches only a null wrapped object.
                return string.Equals(wrapper.WrappedObject, value);
            });
        }

        public static class Linear
        {
            public const string DefaultTextFormat = Original.DefaultTextFormat;

            /// <summary>
            /// Holds the same formats as Original.TextFormatsSet with the none entry placed first;
            /// array order is the order of the wrappers produced below.
            /// </summary>
            public static readonly string[] TextFormatsSet = new[]
            {
                TextFormatNone,
                Original.NoUnitsTextFormat,
                Original.YesUnitsTextFormat,
                Original.DefaultTextFormat,
            };

            public static string GetDimensionFormattedString(IPCB_Dimension dimension)
            {
                return DimensionUtils.GetDimensionDistanceFormattedString(dimension);
            }

            public static string GetFormattedString(IPCB_Dimension dimension, string format)
            {
                return DimensionUtils.GetDistanceFormatString(dimension, format);
            }

            public static BaseWrapper<string> CreateTextFormatWrapper(IPCB_Dimension dimension, string value)
            {
                // The empty format is never sent to the renderer; it gets the fixed "None" label.
                if (string.Equals(value, TextFormatNone))
                {
                    return new BaseWrapper<string>(value, TextFormatNoneDisplayName);
                }

                return new BaseWrapper<string>(value, GetFormattedString(dimension, value));
            }

            public static IEnumerable<BaseWrapper<string>> CreateTextFormatWrappers(IPCB_Dimension dimension)
            {
                return TextFormatsSet.Select(value =>
                {
                    return CreateTextFormatWrapper(dimension, value);
                });
            }
        }

        public static class Original
        {
            public const string DefaultTextFormat = "10 (mil)";
            public const string YesUnitsTextFormat = "10mil";
            public const string NoUnitsTextFormat = "10";

            public static readonly string[] TextFormatsSet = new[]
            {
                NoUnitsTextFormat,
                YesUnitsTextFormat,
                DefaultTextFormat
            };

            public static IEnumerable<BaseWrapper<string>> CreateTextFormatWrappers(IPCB_Dimension dimension)
            {
                return TextFormatsSet.Select(value =>
                {
                    return CreateTextFormatWrapper(dimension, value);
                });
            }

            public static BaseWrapper<string> CreateTextFormatWrapper(IPCB_Dimension dimension, string value)
            {
                return new BaseWrapper<string>(value, GetFormattedString(dimension, value));
            }

            public static string GetFormattedString(IPCB_Dimension dimension, string format)
            {
                return DimensionUtils.GetDistanceFormatString(dimension, format);
            }

            public static string GetDimensionFormattedString(IPCB_Dimension dimension)
            {
                return DimensionUtils.GetDimensionDistanceFormattedString(dimension);
            }

            public static TUnitStyle GetStyleByWrappedObject(BaseWrapper<string> wrapper)
            {
                var wrappedObject = wrapper.WrappedObject;
                return GetStyleByTextFormatValue(wrappedObject);
            }

            /// <summary>
            /// Only the units-always and default formats have a style of their own;
            /// NoUnitsTextFormat, the empty format and any other string all give eUnit_Unknown.
            /// </summary>
            public static TUnitStyle GetStyleByTextFormatValue(string value)
            {
                switch (value)
                {
                    case YesUnitsTextFormat:
                        return TUnitStyle.eUnit_Always;
                    case DefaultTextFormat:
                        return TUnitStyle.eUnit_Default;
                    default:
                        return TUnitStyle.eUnit_Unknown;
                }
            }

            /// <summary>
            /// Reverses GetStyleByTextFormatValue for the two named styles; every other style,
            /// eUnit_Unknown included, yields NoUnitsTextFormat. For example, "10" maps to
            /// eUnit_Unknown and back to "10", while "" also maps to eUnit_Unknown and comes back
            /// as "10".
            /// </summary>
            public static string GetTextFormatByStyle(TUnitStyle style)
            {
                switch (style)
                {
                    case TUnitStyle.eUnit_Always:
                        return YesUnitsTextFormat;
                    case TUnitStyle.eUnit_Default:
                        return DefaultTextFormat;
                    default:
                        return NoUnitsTextFormat;
                }
            }
        }

        public static class Angular
        {
            public class Radians
            {
                /// <summary>
                /// Radians offer only the none entry and the unit-less format, and the unit-less
                /// format is the default.
                /// </summary>
                public const string DefaultTextFormat = Original.NoUnitsTextFormat;

                public static readonly string[] TextFormatsSet = new[]
                {
                    DimensionTextFormat.TextFormatNone,
                    Original.NoUnitsTextFormat
                };

                public static IEnumerable<BaseWrapper<string>> CreateTextFormatWrappers(IPCB_Dimension dimension)
                {
                    return TextFormatsSet.Select(value =>
                    {
                        // Goes through Angular.CreateTextFormatWrapper, so the none entry gets the
                        // "None" label and other formats are rendered with the angle methods
                        // rather than the distance ones.
                        return DimensionTextFormat.Angular.CreateTextFormatWrapper(dimension, value);
                    });
                }
            }

            public class Degrees
            {
                public const string DefaultTextFormat = "10*";

                /// <summary>
                /// Wrappers follow this array order: none, unit-less, default, then the two longer
                /// formats.
                /// </summary>
                public static readonly string[] TextFormatsSet = new[]
                {
                    DimensionTextFormat.TextFormatNone,
                    Original.NoUnitsTextFormat,
                    DefaultTextFormat,
                    "10*10*",
                    "10*10*10**",
                };

                public static IEnumerable<BaseWrapper<string>> CreateTextFormatWrappers(IPCB_Dimension dimension)
                {
                    return TextFormatsSet.Select(value =>
                    {
                        return DimensionTextFormat.Angular.CreateTextFormatWrapper(dimension, value);
                    });
                }
            }

            /// <summary>
            /// These are the angle counterparts of the Linear helpers: they call the utility's
            /// angle methods, so both the dimension and a chosen format are rendered as angles.
            /// </summary>
            public static string GetDimensionFormattedString(IPCB_Dimension dimension)
            {
                return DimensionUtils.GetDimensionAngleFormattedString(dimension);
            }

            public static string GetFormattedString(IPCB_Dimension dimension, string format)
            {
                return DimensionUtils.GetAngleFormatString(dimension, format);
            }

            public static BaseWrapper<string> CreateTextFormatWrapper(IPCB_Dimension dimension, string value)
            {
                if (string.Equals(value, TextFormatNone))
                {
                    return new BaseWrapper<string>(value, TextFormatNoneDisplayName);
                }

                return new BaseWrapper<string>(value, GetFormattedString(dimension, value));
            }
        }
    }
}
