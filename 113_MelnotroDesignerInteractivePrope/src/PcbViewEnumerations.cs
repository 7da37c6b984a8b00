/*
 * Holds caption lists for two PCB enumerations, SnapToObjectsMode and
 * PcbDrillTableColumnSortOrder, keyed by enum type and filled once by the static constructor. The
 * item properties return the same collection instance on every access, so a change made through
 * one caller is visible to all. A caption is found by scanning a list for the first entry whose
 * selector equals the given value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public static class PcbViewEnumerations
    {
        #region Static Constructors & constants

        /// <summary>
        /// Filled only in the static constructor, with exactly two keys that the two item
        /// properties read.
        /// </summary>
        private static readonly Dictionary<System.Type, ObservableCollection<DecorationData>> EnumerationViews =
            new Dictionary<System.Type, ObservableCollection<DecorationData>>();

        static PcbViewEnumerations()
        {
            EnumerationViews.Add(typeof(SnapToObjectsMode), GetPcbSnapToObjectsMode());
            EnumerationViews.Add(typeof(PcbDrillTableColumnSortOrder), GetPcbDrillTableColumnSortOrder());
        }
        #endregion

        #region Enumeration Items Properties
        public static ObservableCollection<DecorationData> SnapToObjectModeItems
        {
            get => EnumerationViews[typeof(SnapToObjectsMode)];
        }

        public static ObservableCollection<DecorationData> PcbDrillTableColumnSortOrderItems
        {
            get => EnumerationViews[typeof(PcbDrillTableColumnSortOrder)];
        }
        #endregion

        #region Public API
        public static string GetCaptionGetPcbSnapToObjectsMode(SnapToObjectsMode snapToObjectsMode)
        {
            // Example: Disable yields "Off"; a value with no entry yields null.
            return GetCaptionByEnum(SnapToObjectModeItems, snapToObjectsMode);
        }

        #endregion

        #region Utility Methods

        private static ObservableCollection<DecorationData> GetPcbSnapToObjectsMode()
        {
            return new ObservableCollection<DecorationData>
            {
                new DecorationData { Selector = SnapToObjectsMode.AllLayers, Caption = "All Layers" },
                new DecorationData { Selector = SnapToObjectsMode.CurrentLayer, Caption = "Current Layer" },
                new DecorationData { Selector = SnapToObjectsMode.Disable, Caption = "Off" }
            };
        }

        private static ObservableCollection<DecorationData> GetPcbDrillTableColumnSortOrder()
        {
            return new ObservableCollection<DecorationData>
            {
                new DecorationData { Selector = PcbDrillTableColumnSortOrder.None, Caption = string.Empty },
                new DecorationData { Selector = PcbDrillTableColumnSortOrder.Ascending, Caption = "Asc" },
                new DecorationData { Selector = PcbDrillTableColumnSortOrder.Descending, Caption = "Dsc" },
            };
        }
        
        private static string GetCaptionByEnum(ObservableCollection<DecorationData> enumerations, object enumItem)
        {
            // Equals(object, object) compares boxed enum values by type and value, so a selector
            // matches a separately boxed argument with the same value, while an argument of
            // another enum type never matches.
            var item = enumerations.FirstOrDefault(p => Equals(p.Selector, enumItem));
            return item?.Caption;
        }

        #endregion

    }
}
