/*
 * Controls the schematic document property page: when the document is not editable, a fixed set of
 * sheet, grid and template fields is disabled, and the Source group and IsManagedTemplate row are
 * shown or hidden from boolean values held by the view model. SetInitialState sets the Source
 * group visibility, refreshes the enabled state of each read-only field, then the managed-template
 * row; afterwards any property change refreshes only the IsManagedTemplate row. The read-only
 * field set comes from a virtual method, so a derived behavior can replace it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchSchematicBehavior : SchBaseBehavior
    {
        /// <summary>
        /// Read through GetPropertyValue on every access, so it reflects the view model's current
        /// value.
        /// </summary>
        private bool IsDocumentEditable => GetPropertyValue<bool>(nameof(SchDocumentViewModel.IsDocumentEditable));

        public SchSchematicBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override void SetInitialState()
        {
            UpdateVaultGroup();
            UpdateReadonlyDocumentFields();
            UpdatePropertyVisible(nameof(SchDocumentViewModel.IsManagedTemplate));
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // The changed property name is not inspected; every change refreshes the
            // managed-template row.
            UpdatePropertyVisible(nameof(SchDocumentViewModel.IsManagedTemplate));
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // Fields outside the set, and all fields of an editable document, fall back to the
            // base rule.
            if(!IsDocumentEditable && GetReadOnlyDocumentReadOnlyFields().Contains(propertyName))
            {
                return false;
            }
            return base.GetPropertyEnabled(propertyName);
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            var isVisible = true;
            // Both rows are visible exactly when their own bool value is true; every other
            // property is visible, and the base class is not consulted.
            switch (propertyName)
            {
                case nameof(SchDocumentViewModel.IsVisibleVaultSection):
                    isVisible = GetPropertyValue<bool>(propertyName);
                    break;
                case nameof(SchDocumentViewModel.IsManagedTemplate):
                    isVisible = GetPropertyValue<bool>(nameof(SchDocumentViewModel.IsManagedTemplate));
                    break;
            }

            return isVisible;
        }

        protected virtual HashSet<string> GetReadOnlyDocumentReadOnlyFields()
        {
            return ReadOnlyDocumentReadOnlyFields;
        }
        private void UpdateVaultGroup()
        {
            // Looks up the group by the exact, case-sensitive name "Source"; a view model that is
            // not an IViewGroup, or has no such group, is left unchanged.
            var groupVault = (ViewModel as IViewGroup)?.Groups?.FirstOrDefault(g => string.Equals(g.GroupName, "Source"));
            if (groupVault != null)
            {
                var propName = nameof(SchDocumentViewModel.IsVisibleVaultSection);
                var isVisible = true;

                // When the property is subject to search, the search result can hide the group;
                // otherwise only the property's value decides. Example: searchable and filtered
                // out gives Collapsed even when IsVisibleVaultSection is true.
                if (IsSearchableProperty(propName))
                {
                    isVisible = IsVisibleProperty(propName);
                }

                UpdatePropertyVisible(propName);
                isVisible = isVisible && GetPropertyValue<bool>(propName);
                groupVault.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void UpdateReadonlyDocumentFields()
        {
            foreach (var fieldName in GetReadOnlyDocumentReadOnlyFields())
            {
                UpdatePropertyEnabled(fieldName);
            }
        }
        
        /// <summary>
        /// Compared case-insensitively, so a property name passed in with different letter case
        /// still matches.
        /// </summary>
        private static readonly HashSet<string> ReadOnlyDocumentReadOnlyFields = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
                                                                                 {
                                                                                     nameof(SchDocumentViewModel.Template),
                                                                                     nameof(SchDocumentViewModel.WorkspaceOrientation),
                                                                                     nameof(SchDocumentViewModel.DocumentBorderStyle),                                                                        
                                                                                     nameof(SchDocumentViewModel.SnapGridOn),
                                                                                     nameof(SchDocumentViewModel.SnapGridSize),
                                                                                     nameof(SchDocumentViewModel.VisibleGrid),
                                                                                     nameof(SchDocumentViewModel.VisibleGridSize),
                                                                                     nameof(SchDocumentViewModel.HotSpotGridOn),
                                                                                     nameof(SchDocumentViewModel.HotSpotGridSize),
                                                                                     nameof(SchDocumentViewModel.PageOptionsType),
                                                                                     nameof(SchDocumentViewModel.SheetWidth),
                                                                                     nameof(SchDocumentViewModel.SheetHeight),
                                                                                     nameof(SchDocumentViewModel.SheetZonesHorizontalCount),
                                                                                     nameof(SchDocumentViewModel.SheetZonesVerticalCount),
                                                                                     nameof(SchDocumentViewModel.SheetMarginWidth)
                                                                                 };
    }
}
