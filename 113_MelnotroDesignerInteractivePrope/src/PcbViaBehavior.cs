/*
 * Decides which via properties a property grid shows and which it lets the user edit, and
 * re-evaluates those states when their inputs change. The alias makes PcbViaPadStackViewModel the
 * same type as PcbViaViewModel, so both names refer to one set of properties. GetPropertyEnabled
 * first applies the lock rule in CheckLockPrimitiveProperty, then per-property rules driven by
 * values such as IsLinkedToLibrary and IsThroughHole. ViewModelPropertyChanged and
 * UpdateDependentProperties map a changed input to the properties whose state depends on it.
 * SetInitialState runs those refreshes once before calling the base.
 */
using PcbViaPadStackViewModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.PcbViaViewModel;
using System.Linq;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbViaBehavior : BaseBehavior
    {
        public PcbViaBehavior(BaseViewModel viewModel): base(viewModel)
        {
        }

        /// <summary>
        /// Properties with no case here, or whose case breaks, fall through to the base rule.
        /// </summary>
        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbViaViewModel.LayerDiameters):
                    // LayerDiameters is shown only when the base reports the Mode property as
                    // having a defined value.
                    return IsPropertyValueDefined("Mode");
                case nameof(PcbViaViewModel.IsPreviewShown):
                    // The preview is hidden when IsPrimitiveDefaults exists and is true; otherwise
                    // the base decides.
                    var isPrimitiveDefaults = ViewModel.GetPropertyByName(nameof(PcbViaViewModel.IsPrimitiveDefaults));
                    if (isPrimitiveDefaults != null && (bool)isPrimitiveDefaults.Value)
                        return false;
                    break;
                case nameof(PcbViaViewModel.CanViewViaFeatures):
                    // CanViewViaFeatures is visible exactly when its own boolean value is true. If
                    // the property is absent, the base decides.
                    var canViewViaFeatures = ViewModel.GetPropertyByName(nameof(PcbViaViewModel.CanViewViaFeatures));
                    if (canViewViaFeatures != null)
                        return (bool)canViewViaFeatures.Value;
                    break;
                case nameof(PcbViaViewModel.IsSelectedMultiLayer):
                    return true;
                case nameof(PcbViaViewModel.ViaStructureType):
                    return DataModel.Helpers.PcbHelper.IsIPC4761Support();
            }
            return base.GetPropertyVisible(propertyName);
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // The lock check comes first, so on a locked via every non-exempt property is
            // disabled, whatever the rules below would say. Unlike GetPropertyVisible, properties
            // with no case here, or whose case breaks, end up enabled rather than deferring to the
            // base.
            if (CheckLockPrimitiveProperty(propertyName))
                return false;

            switch (propertyName)
            {
                case nameof(PcbViaPadStackViewModel.LayerDiameters):
                    var isLinkedToLibraryProperty = ViewModel.GetPropertyByName("IsLinkedToLibrary");
                    // Linked to the library means disabled. Not linked means enabled only if the
                    // link value is defined. With no such property, LayerDiameters stays enabled.
                    if (isLinkedToLibraryProperty != null)
                    {
                        if (!(bool)isLinkedToLibraryProperty.Value)
                            return isLinkedToLibraryProperty.ValueDefined;
                        return false;
                    }
                    break;
                case nameof(PcbViaPadStackViewModel.HoleSize):
                    var holeSizeLinkedToLibraryProperty = ViewModel.GetPropertyByName("IsLinkedToLibrary");
                    // When the view model itself has no IsLinkedToLibrary, a combined view model
                    // is asked about its children instead. Example: if the children's combined
                    // value is false but not defined, HoleSize is disabled.
                    if (holeSizeLinkedToLibraryProperty == null)
                    {
                        if (ViewModel is ICombinedViewModel combinedViewModel && combinedViewModel.GetChildModelsWithProperty("IsLinkedToLibrary").Any())
                        {
                            if ((bool)combinedViewModel.GetChildModelsPropertyValue("IsLinkedToLibrary"))
                                return false;

                            return combinedViewModel.GetChildModelsPropertyValueDefined("IsLinkedToLibrary");
                        }

                        // With neither the property nor any child that has it, HoleSize stays
                        // enabled.
                        break;
                    }

                    if (!(bool)holeSizeLinkedToLibraryProperty.Value)
                        return holeSizeLinkedToLibraryProperty.ValueDefined;

                    return false;
                case nameof(PcbViaViewModel.ViaStructureType):
                    var isLinkedToLibrary = ViewModel.GetPropertyByName("IsLinkedToLibrary");
                    // viaStructureTypeVisible is the IsLinkedToLibrary value, or false when it is
                    // missing or not a bool. A true value, or a link flag that is present but
                    // undefined, disables the property.
                    var viaStructureTypeVisible = (isLinkedToLibrary?.Value as bool?) ?? false;
                    if(viaStructureTypeVisible || (isLinkedToLibrary != null && !ViewModel.GetPropertyValueDefined(isLinkedToLibrary)))
                        return false;

                    // Otherwise, the enabled state follows IsThroughHole when that value is a
                    // bool, and is true when it is missing or of another type.
                    var viaStructureTypeThroughHolePropertyValue = (ViewModel.GetPropertyByName("IsThroughHole"))?.Value;
                    if (viaStructureTypeThroughHolePropertyValue is bool throughHole)
                    {
                        return throughHole;
                    }
                    return true;
                case nameof(PcbViaViewModel.CanEditViaFeatures):
                    // CanEditViaFeatures is enabled exactly when its own value is true. If the
                    // property is absent, it stays enabled.
                    var canEditViaFeatures = ViewModel.GetPropertyByName(nameof(PcbViaViewModel.CanEditViaFeatures));
                    if (canEditViaFeatures != null)
                        return (bool)canEditViaFeatures.Value;
                    break;
            }

            return true;
        }

        private bool CheckLockPrimitiveProperty(string propertyName)
        {
            // A null view model, a missing property or a null value all count as locked, through
            // the ?? true fallback. When locked, every name except Net and the four test-point
            // flags is reported as locked. Example: X gives true, Net gives false.
            var isLockPrimitiveProperty = ViewModel?.GetPropertyByName("IsLockPrimitive");
            if ((bool)(isLockPrimitiveProperty?.Value ?? true) &&
                (propertyName != "Net" &&
                 propertyName != nameof(PcbViaViewModel.IsFabricationTestPointBottom) &&
                 propertyName != nameof(PcbViaViewModel.IsAssemblyTestPointBottom) &&
                 propertyName != nameof(PcbViaViewModel.IsFabricationTestPointTop) &&
                 propertyName != nameof(PcbViaViewModel.IsAssemblyTestPointTop)))
                return true;
            return false;
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbViaViewModel.Mode):
                    // Mode drives LayerDiameters visibility in GetPropertyVisible, so a Mode
                    // change re-evaluates it. This is skipped when the view model has no
                    // LayerDiameters.
                    if (ViewModel.GetPropertyByName("LayerDiameters") == null)
                        break;
                    UpdatePropertyVisible(nameof(PcbViaViewModel.LayerDiameters));
                    break;
                case "IsLockPrimitive":
                    // The lock state feeds every GetPropertyEnabled result, so a change to it
                    // re-evaluates the enabled state of the whole lock-dependent list.
                    UpdateDependentProperties("IsLockPrimitive");
                    break;
            }
            base.ViewModelPropertyChanged(propertyName);
        }

        public override void SetInitialState()
        {
            // Runs the same refreshes as the change handlers, so the grid starts consistent with
            // the current values. The IsLockPrimitive branch also covers the enabled states of
            // LayerDiameters, HoleSize and ViaStructureType.
            UpdateDependentProperties("IsLockPrimitive");
            UpdateDependentProperties("PadViaTemplate");
            UpdatePropertyVisible(nameof(PcbViaViewModel.LayerDiameters));
            UpdatePropertyVisible(nameof(PcbViaViewModel.IsPreviewShown));
            UpdatePropertyEnabled(nameof(PcbViaViewModel.CanEditViaFeatures));
            UpdatePropertyVisible(nameof(PcbViaViewModel.CanViewViaFeatures));
            UpdatePropertyVisible(nameof(PcbViaViewModel.IsSelectedMultiLayer));
            UpdatePropertyVisible(nameof(PcbViaPadStackViewModel.ViaStructureType));
            base.SetInitialState();
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                // Refreshes the enabled state of the properties the lock affects. A property newly
                // subject to the lock needs an entry here, or it will not refresh when the lock
                // changes. The exempt Net and test-point names are refreshed too and come out
                // enabled, because GetPropertyEnabled has no case for them.
                case "IsLockPrimitive":
                    UpdatePropertyEnabled("DrillPair");
                    UpdatePropertyEnabled("PropagationDelay");
                    UpdatePropertyEnabled("PadViaTemplate");
                    UpdatePropertyEnabled("PadViaLibraryName");
                    UpdatePropertyEnabled("UnlinkFromTemplateCommand");
                    UpdatePropertyEnabled("X");
                    UpdatePropertyEnabled("Y");
                    UpdatePropertyEnabled("Locked");
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.Mode));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.LayerDiameters));

                    UpdatePropertyEnabled(nameof(PcbViaViewModel.HoleSize));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.HolePositiveTolerance));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.HoleNegativeTolerance));

                    UpdatePropertyEnabled(nameof(PcbViaViewModel.SolderMaskExpansionMode));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.IsTentingTop));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.SolderMaskExpansionTop));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.UseSameExpansions));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.IsTentingBottom));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.SolderMaskExpansionBottom));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.SolderMaskExpansionFromHoleEdge));

                    UpdatePropertyEnabled(nameof(PcbViaViewModel.ViaStructureType));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.CanEditViaFeatures));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.Net));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.IsFabricationTestPointBottom));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.IsAssemblyTestPointBottom));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.IsFabricationTestPointTop));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.IsAssemblyTestPointTop));

                    break;
                case nameof(PcbViaPadStackViewModel.IsLinkedToLibrary):
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.LayerDiameters));
                    break;
                case nameof(PcbViaViewModel.IsPreviewShown):
                    UpdatePropertyVisible(nameof(PcbViaViewModel.IsPreviewShown));
                    break;
                case nameof(PcbViaViewModel.PadViaTemplate):
                    // A template change re-evaluates HoleSize visibility, which this class leaves
                    // to the base rule.
                    UpdatePropertyVisible(nameof(PcbViaViewModel.HoleSize));
                    break;
                case nameof(PcbViaViewModel.ViaStructureType):
                    // Both states are refreshed because ViaStructureType has rules in both
                    // GetPropertyVisible and GetPropertyEnabled.
                    UpdatePropertyVisible(nameof(PcbViaViewModel.ViaStructureType));
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.ViaStructureType));
                    break;
                case nameof(PcbViaViewModel.CanEditViaFeatures):
                    UpdatePropertyEnabled(nameof(PcbViaViewModel.CanEditViaFeatures));
                    break;
                case nameof(PcbViaViewModel.CanViewViaFeatures):
                    UpdatePropertyVisible(nameof(PcbViaViewModel.CanViewViaFeatures));
                    break;
                case nameof(PcbViaViewModel.IsSelectedMultiLayer):
                    UpdatePropertyVisible(nameof(PcbViaViewModel.IsSelectedMultiLayer));
                    break;
            }
        }
    }
}
