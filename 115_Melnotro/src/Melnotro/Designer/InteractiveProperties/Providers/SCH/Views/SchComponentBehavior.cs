/*
 * Decides which fields of the schematic component property panel are enabled and visible, based on
 * the component's other property values and its library context. GetPropertyEnabled and
 * GetPropertyVisible answer per property name. UpdateDependentProperties maps a changed property
 * to the fields whose state must be recomputed. SetInitialState primes every dependent field when
 * the panel opens. A new rule in either query method therefore needs a matching trigger case as
 * well, or the field keeps its old state.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchComponentBehavior : SchBaseBehavior
    {
        public SchComponentBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Does not call the base implementation, so the block-object restriction of
        /// SchBaseBehavior does not apply to components; names not listed here are enabled.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case "DesignItemId":
                    return !ViewModel.IsPlacing;
                case "SourceLibraryName":
                    return UseLibraryName();
                // Needs the library-name option on, plus a database library with the table-name
                // option on; each helper reads the current property values.
                case "DatabaseTableName":
                    return UseLibraryName() && ComponentFromDbLibAndUseDbTableName();
                case "UseDBTableName":
                    return UseLibraryName() && ComponentFromDbLib();
                case "Designator":
                    return !GetPropertyValue<bool>("DesignatorLocked");
                case "Comment":
                    return !GetPropertyValue<bool>("CommentLocked");
                case "PartCount":
                    return false;
                case "PartID":
                    // Editable only for multi-part components whose part id is not locked, so a
                    // single-part component with PartCount 1 keeps it disabled.
                    return GetPropertyValue<int>("PartCount") > 1 && !GetPropertyValue<bool>("PartIdLocked");
                case "Mode":
                    var modeProperty = ViewModel.GetPropertyByName("Mode");

                    // When Mode is backed by an underlying property, it is enabled only if more
                    // than one mode is available. Without an underlying property the switch breaks
                    // and Mode stays enabled.
                    if (modeProperty is { UnderlyingProperty: not null })
                    {
                        var modes =
                            ViewModel.GetPropertyValue("AvailableModes") as 
                                ObservableCollectionEx<SchComponentModeWrapper>;
                        return modes is not null && modes.Count() > 1;
                    }
                    break;
                case "AreaColor":
                case "Color":
                case "PinColor":
                    // The three colour fields are editable only while the colour override flag is
                    // on.
                    return GetPropertyValue<bool>("OverideColors");
            }

            return true;
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            // Starts as true and each case ANDs in its condition, so a name not listed below stays
            // visible.
            var isVisible = true;

            switch (propertyName)
            {
                case "Rotation":
                case "Source":
                case "DesignItemId":
                case "X":
                case "Y":
                    isVisible &= !IsInSchLibrary();
                    break;
                case "SourceLibraryName":
                case "IsMirrored":
                case "Mode":
                    isVisible &= !IsInSchLibrary();
                    break;
                case "SymbolReference":
                    // The non-short-circuit & reads IsFilelessMode even outside a library. The
                    // field shows only inside a schematic library and not in fileless mode.
                    isVisible &= IsInSchLibrary() & !IsFilelessMode;
                    break;
                case "Models":
                case "Footprints":
                case "Links":
                    // For searchable properties the search visibility is checked first; a property
                    // it filters out stays hidden whatever the fileless mode.
                    if (IsSearchableProperty(propertyName))
                    {
                        isVisible &= IsVisibleProperty(propertyName);
                        if (!isVisible) break;
                    }
                    isVisible &= !IsFilelessMode;
                    break;
                case "Pins":
                    isVisible &= !ViewModel.IsDialogMode;
                    break;
                case "SupplyChainViewModel":
                    // A direct unboxing cast, so this property must return a bool; the two reuse
                    // cases below treat null as false instead.
                    isVisible &= (bool)ViewModel.GetPropertyValue("IsSupplyChainVisible");
                    break;
                case "IsVisibleReuseBlock":
                    isVisible &= (bool)(ViewModel?.GetPropertyValue("IsVisibleReuseBlock") ?? false);
                    break;
                case "IsDesignReuseVisible":
                    isVisible &= (bool)(ViewModel?.GetPropertyValue("IsDesignReuseVisible") ?? false);
                    break;
                case "ParametersViewModel":
                    isVisible &= !IsInHarnessLibrary();
                    break;
                case "PartInformation":
                    isVisible &= !IsInHarnessLayoutDrawing();
                    break;
            }

            return isVisible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // Each case lists the fields whose enabled or visible rule reads the changed property.
            switch (propertyName)
            {
                case "UseLibraryName":
                    UpdatePropertyEnabled("SourceLibraryName");
                    UpdatePropertyEnabled("UseDBTableName");
                    UpdatePropertyEnabled("DatabaseTableName");
                    break;
                // Refreshes every field whose visibility rule reads IsInSchLibrary, plus
                // ParametersViewModel.
                case "IsInSchLibrary":
                    UpdatePropertyVisible("X");
                    UpdatePropertyVisible("Y");
                    UpdatePropertyVisible("Rotation");
                    UpdatePropertyVisible("Source");
                    UpdatePropertyVisible("SymbolReference");
                    UpdatePropertyVisible("Mode");
                    UpdatePropertyVisible("IsMirrored");
                    
                    UpdatePropertyVisible("Links");
                    UpdatePropertyVisible("Footprints");
                    UpdatePropertyVisible("Models");

                    UpdatePropertyVisible("DesignItemId");
                    UpdatePropertyVisible("SourceLibraryName");

                    UpdatePropertyVisible("ParametersViewModel");
                    break;
                case "UseDBTableName":
                    UpdatePropertyEnabled("DatabaseTableName");
                    break;
                case "DesignatorLocked":
                    UpdatePropertyEnabled("Designator");
                    break;
                case "CommentLocked":
                    UpdatePropertyEnabled("Comment");
                    break;
                // Refreshes Mode's own enabled state, because its rule reads the available modes
                // rather than another trigger.
                case "Mode":
                    UpdatePropertyEnabled("Mode");
                    break;
                case "OverideColors":
                    UpdatePropertyEnabled("AreaColor");
                    UpdatePropertyEnabled("Color");
                    UpdatePropertyEnabled("PinColor");
                    break;
                // For these two flags, the trigger and the field whose visibility it controls are
                // the same property.
                case "IsVisibleReuseBlock":
                    UpdatePropertyVisible("IsVisibleReuseBlock");
                    break;
                case "IsDesignReuseVisible":
                    UpdatePropertyVisible("IsDesignReuseVisible");
                    break;
            }
        }

        /// <summary>
        /// Runs the two dependency refreshes first. It then refreshes fields whose rules read state
        /// with no trigger case, such as PartCount, DesignItemId, Pins and SupplyChainViewModel.
        /// </summary>
        public override void SetInitialState()
        {
            UpdateDependentProperties("UseDBTableName");
            UpdateDependentProperties("IsInSchLibrary");

            UpdatePropertyEnabled("UseDBTableName");
            UpdatePropertyEnabled("Designator");
            UpdatePropertyEnabled("Comment");
            UpdatePropertyEnabled("PartCount");
            UpdatePropertyEnabled("PartID");

            UpdatePropertyEnabled("DesignItemId");
            UpdatePropertyEnabled("SourceLibraryName");
            UpdatePropertyVisible("Pins");

            UpdatePropertyEnabled("Mode");
            
            UpdatePropertyVisible("Comment");
            UpdatePropertyVisible("PartInformation");
            UpdatePropertyVisible("ComponentKind");
            UpdatePropertyVisible("IsVisibleVaultSource");
            UpdatePropertyVisible("OverideColors");
            UpdatePropertyVisible("SupplyChainViewModel");
            UpdatePropertyEnabled("AreaColor");
            UpdatePropertyEnabled("Color");
            UpdatePropertyEnabled("PinColor");
            UpdatePropertyVisible("IsVisibleReuseBlock");
            UpdatePropertyVisible("IsDesignReuseVisible");
        }

        /// <summary>
        /// Returns false for a missing or empty library name, so the database-library check runs
        /// only for a real name.
        /// </summary>
        private bool ComponentFromDbLib()
        {
            var libName = GetSourceLibraryName();
            if (string.IsNullOrEmpty(libName))
            {
                return false;
            }

            return IntegratedLibrary.GlobalVars.IsDbLibrary(libName);
        }

        private string GetSourceLibraryName()
        {
            // Null when the property is absent or its value is not a string.
            return ViewModel.GetPropertyByName("SourceLibraryName")?.Value as string;
        }

        private bool ComponentFromDbLibAndUseDbTableName()
        {
            if (!ComponentFromDbLib())
            {
                return false;
            }

            var useDbTableProp = ViewModel.GetPropertyByName("UseDBTableName");
            // The value is unboxed directly, so when present it must be a bool.
            return useDbTableProp is not null && (bool)useDbTableProp.Value;
        }

        private bool UseLibraryName()
        {
            // While a component is being placed, the library-name fields are disabled, and so are
            // the two fields that also require this.
            if (ViewModel.IsPlacing)
            {
                return false;
            }

            var useLibNameProp = ViewModel.GetPropertyByName("UseLibraryName");
            return useLibNameProp is not null && (bool)useLibNameProp.Value;
        }

        private bool IsInSchLibrary()
        {
            // A view model that is not a SchBasicContainerViewModel counts as outside any library;
            // the two harness helpers below use the same rule.
            return ViewModel is SchBasicContainerViewModel vm && vm.IsInSchLibrary;
        }

        protected bool IsInHarnessLayoutDrawing()
        {
            return ViewModel is SchBasicContainerViewModel vm && vm.IsInHarnessLayoutDrawing;
        }

        protected bool IsInHarnessLibrary()
        {
            return ViewModel is SchBasicContainerViewModel vm && vm.IsInHarnessLibrary;
        }
        
        private bool IsFilelessMode => GetPropertyValue<bool>("IsFilelessMode");
    }
}
