/*
 * Supplies display names and selectable wrappers for the placement of dimension text. DisplayNames
 * labels each position. SimpleTextPositionsSet holds only centered and manual, while
 * ComplexTextPositionsSet adds above and below. A caller passes one of the two arrays to
 * CreateWrappers, and FindWrapper then finds the wrapper for a stored position in the resulting
 * list.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using global::System.Collections.Generic;
    using global::System.Linq;

    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.DataModel;
    using RT_PCB;

    public static class DimensionTextPosition
    {
        /// <summary>
        /// Dictionary of all TDimensionTextPositions with a corresponding display name
        /// </summary>
        private static readonly Dictionary<TDimensionTextPosition, string> DisplayNames = new Dictionary<TDimensionTextPosition, string>
        {
            { TDimensionTextPosition.eCentered , "Centered" },
            { TDimensionTextPosition.eManual , "Manual" },
            { TDimensionTextPosition.eAbove , "Above" },
            { TDimensionTextPosition.eBelow , "Below" },
        };

        /// <summary>
        /// This is a subset of ComplexTextPositionsSet; the array order is the order of the
        /// wrappers CreateWrappers yields.
        /// </summary>
        public static readonly TDimensionTextPosition[] SimpleTextPositionsSet = new[]
        {
            TDimensionTextPosition.eCentered,
            TDimensionTextPosition.eManual,
        };

        /// <summary>
        /// All TDimensionTextPositions
        /// </summary>
        public static readonly TDimensionTextPosition[] ComplexTextPositionsSet = new[]
        {
            TDimensionTextPosition.eCentered,
            TDimensionTextPosition.eManual,
            TDimensionTextPosition.eAbove,
            TDimensionTextPosition.eBelow,
        };

        /// <summary>
        /// A position without an entry in DisplayNames is labelled with its enum name; all four
        /// positions in the two arrays have entries, so they always get the short labels.
        /// </summary>
        public static string GetDisplayName(this TDimensionTextPosition value)
        {
            if (!DisplayNames.TryGetValue(value, out var name))
            {
                return value.ToString();
            }
            return name;
        }

        public static BaseWrapper<TDimensionTextPosition> CreateWrapper(this TDimensionTextPosition value)
        {
            var displayName = GetDisplayName(value);
            return new BaseWrapper<TDimensionTextPosition>(value, displayName);
        }

        public static IEnumerable<BaseWrapper<TDimensionTextPosition>> CreateWrappers(this TDimensionTextPosition[] values)
        {
            // This is a lazy projection: each enumeration of the result builds fresh wrappers in
            // array order.
            return values.Select(value =>
            {
                return CreateWrapper(value);
            });
        }

        public static BaseWrapper<TDimensionTextPosition> FindWrapper(this WrapperList<BaseWrapper<TDimensionTextPosition>> wrapperList, TDimensionTextPosition value)
        {
            // Returns the default value when no wrapper in the list holds the position.
            return wrapperList.FirstOrDefault(wrapper =>
            {
                return wrapper.WrappedObject == value;
            });
        }
    }
}
