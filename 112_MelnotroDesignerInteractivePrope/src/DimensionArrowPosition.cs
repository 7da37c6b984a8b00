/*
 * Supplies display names and selectable wrappers for dimension arrow positions. GetDisplayName
 * looks a value up in a fixed name table, and CreateWrapper pairs the value with that name.
 * CreateWrappers maps an array of values through CreateWrapper, and FindWrapper finds the wrapper
 * that holds a given value in an existing list. AllArrowPositionsSet holds every enum value and
 * can be passed to CreateWrappers.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.DataModel;
    using global::System;
    using global::System.Linq;
    using RT_PCB;
    using global::System.Collections.Generic;

    public static class DimensionArrowPosition
    {
        /// <summary>
        /// Dictionary of all TDimensionArrowPositions with a corresponding display name
        /// </summary>
        private static readonly Dictionary<TDimensionArrowPosition, string> DisplayNames = new Dictionary<TDimensionArrowPosition, string>
        {
            { TDimensionArrowPosition.eInside , "Inside" },
            { TDimensionArrowPosition.eOutside , "Outside" },
        };

        /// <summary>
        /// All TDimensionArrowPositions
        /// </summary>
        public static readonly TDimensionArrowPosition[] AllArrowPositionsSet =
            Enum.GetValues(typeof(TDimensionArrowPosition)).Cast<TDimensionArrowPosition>().ToArray();

        /// <summary>
        /// A value missing from DisplayNames falls back to the enum's own name, so an arrow
        /// position added to the enum still gets a label.
        /// </summary>
        public static string GetDisplayName(this TDimensionArrowPosition value)
        {
            if (!DisplayNames.TryGetValue(value, out var name))
            {
                return value.ToString();
            }
            return name;
        }

        public static BaseWrapper<TDimensionArrowPosition> CreateWrapper(this TDimensionArrowPosition value)
        {
            var displayName = GetDisplayName(value);
            return new BaseWrapper<TDimensionArrowPosition>(value, displayName);
        }

        public static IEnumerable<BaseWrapper<TDimensionArrowPosition>> CreateWrappers(this TDimensionArrowPosition[] values)
        {
            // Select is lazy, so wrappers are built each time the result is enumerated, and each
            // pass yields new wrapper objects in array order.
            return values.Select(value =>
            {
                return CreateWrapper(value);
            });
        }

        public static BaseWrapper<TDimensionArrowPosition> FindWrapper(this WrapperList<BaseWrapper<TDimensionArrowPosition>> wrapperList, TDimensionArrowPosition value)
        {
            // Returns the first match, or the default value when no wrapper in the list holds the
            // requested position.
            return wrapperList.FirstOrDefault(wrapper =>
            {
                return wrapper.WrappedObject == value;
            });
        }
    }
}
