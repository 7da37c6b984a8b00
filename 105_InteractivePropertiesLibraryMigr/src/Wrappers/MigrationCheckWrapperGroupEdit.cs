/*
 * Presents several IMigrationCheck items as one editable item. Kind, Description and Level are
 * read through the base GetPropertyValue. Writes to Level go through SetValue, are then reported
 * to analytics, and are then raised as a property change. IsDefinedLevel tells whether the
 * selected items agree on Level, and ResetToDefault forwards to each item in turn.
 */
using LibraryMigrator.Contracts.Violations;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using LibraryMigrator.Contracts.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers
{
    public class MigrationCheckWrapperGroupEdit : WrapperGroupEditBase<IMigrationCheck>, IMigrationCheck
    {
        public MigrationCheckWrapperGroupEdit(IEnumerable<IMigrationCheck> wrappers, IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, analyticsService)
        {
        }

        public MigrationCheckWrapperGroupEdit(IEnumerable<IMigrationCheck> wrappers, IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, viewModel, analyticsService)
        {
        }

        /// <summary>
        /// Recomputed on every read by GetIsDefinedLevel, so it follows the current items.
        /// </summary>
        public bool IsDefinedLevel => GetIsDefinedLevel();

        public void NotifyPropertiesChanged()
        {}

        public ViolationKind Kind => GetPropertyValue(p => p.Kind);

        public string Description => GetPropertyValue(p => p.Description);

        public ViolationLevel Level
        {
            get => GetPropertyValue(p => p.Level);
            set
            {
                // The items are written first, and only after that is the change reported and
                // raised, so the notification follows the write.
                SetValue(p => p.Level = value);
                AnalyticsReportPropertyChanged(nameof(Level));
                OnPropertyChanged(nameof(Level));
            }
        }

        public void ResetToDefault()
        {
            // A null Wrappers makes the reset do nothing.
            if (Wrappers != null)
            {
                foreach (IMigrationCheck migrationCheck in Wrappers)
                {
                    migrationCheck.ResetToDefault();
                }
            }
        }

        /// <summary>
        /// Returns true when Wrappers is null or holds one item. Otherwise it returns true only if
        /// every item has the same Level. Example: levels X, X, Y form two groups, so the result is
        /// false. An empty list forms zero groups and also gives false.
        /// </summary>
        private bool GetIsDefinedLevel()
        {
            if (Wrappers == null) return true;

            // Taken as a list once, so that counting and grouping use the same snapshot of the
            // items.
            List<IMigrationCheck> wrapperList = Wrappers.ToList();
            if (wrapperList.Count == 1) return true;

            return wrapperList.GroupBy(i => i.Level).Count() == 1;
        }

        /// <summary>
        /// These explicit interface implementations expose the base class's Wrappers and Remove
        /// through the group-edit interfaces.
        /// </summary>
        IEnumerable<IMigrationCheck> IWrapperGroupEdit<IMigrationCheck>.Wrappers => Wrappers;

        void IWrapperGroupEdit.Remove()
        {
            Remove();
        }
    }
}
