/*
 * Supplies short unit labels and selectable wrappers for dimension units. The units are split into
 * a linear array and an angular array. A caller passes one of them to CreateWrappers, which pairs
 * each unit with its label from DisplayNames. FindWrapper later finds the wrapper that holds a
 * stored unit in the resulting list.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using global::System.Collections.Generic;
    using global::System.Linq;

    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.DataModel;
    using RT_PCB;

    public static class DimensionUnit
    {
        /// <summary>
        /// Dictionary of all TDimensionUnits with a corresponding display name
        /// </summary>
        private static readonly Dictionary<TDimensionUnit, string> DisplayNames = new Dictionary<TDimensionUnit, string>
        {
            { TDimensionUnit.eDimensionUnitMil, "mil" },
            { TDimensionUnit.eDimensionUnitMillimeters, "mm" },
            { TDimensionUnit.eDimensionUnitInches, "in" },
            { TDimensionUnit.eDimensionUnitDD, "dd" },
            { TDimensionUnit.eDimensionUnitDMS, "dms" },
            { TDimensionUnit.eDimensionUnitRadians, "radians" },
            { TDimensionUnit.eDimensionUnitDegrees, "degrees" },
        };

        /// <summary>
        /// All linear TDimensionUnits
        /// </summary>
        public static readonly TDimensionUnit[] LinearDimensionUnitsSet = new[]
        {
            TDimensionUnit.eDimensionUnitInches,
            TDimensionUnit.eDimensionUnitMil,
            TDimensionUnit.eDimensionUnitMillimeters,
        };

        /// <summary>
        /// All angular TDimensionUnits
        /// </summary>
        public static readonly TDimensionUnit[] AngularDimensionUnitsSet = new[]
        {
            TDimensionUnit.eDimensionUnitDegrees,
            TDimensionUnit.eDimensionUnitDMS,
            TDimensionUnit.eDimensionUnitDD,
            TDimensionUnit.eDimensionUnitRadians,
        };

        /// <summary>
        /// Falls back to the enum's name for a unit missing from DisplayNames; all seven units in
        /// the two arrays have entries, so their labels are always the short forms.
        /// </summary>
        public static string GetDisplayName(this TDimensionUnit value)
        {
            if (!DisplayNames.TryGetValue(value, out var name))
            {
                return value.ToString();
            }
            return name;
        }

        /// <summary>
        /// The wrapper keeps the unit as its wrapped object, which FindWrapper compares against,
        /// and the label as its display name.
        /// </summary>
        public static BaseWrapper<TDimensionUnit> CreateWrapper(this TDimensionUnit value)
        {
            var displayName = GetDisplayName(value);
            return new BaseWrapper<TDimensionUnit>(value, displayName);
        }

        public static IEnumerable<BaseWrapper<TDimensionUnit>> CreateWrappers(this TDimensionUnit[] values)
        {
            // Order follows the input array, so the linear list reads inches, mil, millimetres and
            // the angular list degrees, dms, dd, radians. The projection is lazy and builds new
            // wrappers on each enumeration.
            return values.Select(value =>
            {
                return CreateWrapper(value);
            });
        }

        public static BaseWrapper<TDimensionUnit> FindWrapper(this WrapperList<BaseWrapper<TDimensionUnit>> wrapperList, TDimensionUnit value)
        {
            // Returns the default value when no wrapper matches.
            return wrapperList.FirstOrDefault(wrapper =>
            {
                return wrapper.WrappedObject == value;
            });
        }
    }
}
