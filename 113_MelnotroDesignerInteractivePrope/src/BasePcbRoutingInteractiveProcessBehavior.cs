/*
 * Sets which routing panel rows are enabled or visible from flags on the view model.
 * GetPropertyEnabled and GetPropertyVisible answer for a single row. When a flag changes,
 * UpdateDependentProperties passes the name of each row that depends on it to
 * UpdatePropertyEnabled or UpdatePropertyVisible. SetInitialState runs that update once for every
 * flag, so the rows start in step with the current values.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// The routing panels' common rules, as the new workflow's routing rows have them: the via
    /// template is edited when via templates are used, the hole size and via diameter otherwise;
    /// the preferred clearance's via adjustment and ratio only while it is applied; the reduced
    /// clearance display area only while clearance bounds are shown; the warning only while there
    /// is one.
    /// </summary>
    public class BasePcbRoutingInteractiveProcessBehavior : BaseBehavior<BasePcbRoutingInteractiveProcessViewModel>
    {
        public BasePcbRoutingInteractiveProcessBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Any name not matched by a case goes to the base answer. For the rows named in the cases,
        /// the result here replaces the base rule completely.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                // ViaTemplate takes the flag as is, and HoleSize and ViaDiameter take its
                // negation, so exactly one group is editable. With UseViaTemplates true,
                // ViaTemplate is enabled and both size rows are disabled. With it false, the
                // reverse holds.
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ViaTemplate):
                    return ViewModel.UseViaTemplates;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.HoleSize):
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ViaDiameter):
                    return !ViewModel.UseViaTemplates;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.PreferredClearanceAdjustVias):
                case nameof(BasePcbRoutingInteractiveProcessViewModel.PreferredClearanceRatio):
                    return ViewModel.PreferredClearanceApply;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ReduceClearanceDisplayArea):
                    return ViewModel.DisplayClearanceBounds;
            }

            return base.GetPropertyEnabled(propertyName);
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            // WarningMessage is the only row whose visibility is decided here. All other
            // visibility queries go to the base.
            if (propertyName == nameof(BasePcbRoutingInteractiveProcessViewModel.WarningMessage))
            {
                return ViewModel.ShowWarningMessage;
            }

            return base.GetPropertyVisible(propertyName);
        }

        /// <summary>
        /// Each case lists the rows whose answer above reads the changed flag. A new rule in
        /// GetPropertyEnabled or GetPropertyVisible needs a matching case here. Otherwise that row
        /// keeps a stale state when its flag changes. Changes to any other property refresh
        /// nothing.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(BasePcbRoutingInteractiveProcessViewModel.UseViaTemplates):
                    UpdatePropertyEnabled(nameof(BasePcbRoutingInteractiveProcessViewModel.ViaTemplate));
                    UpdatePropertyEnabled(nameof(BasePcbRoutingInteractiveProcessViewModel.HoleSize));
                    UpdatePropertyEnabled(nameof(BasePcbRoutingInteractiveProcessViewModel.ViaDiameter));
                    break;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.PreferredClearanceApply):
                    UpdatePropertyEnabled(nameof(BasePcbRoutingInteractiveProcessViewModel.PreferredClearanceAdjustVias));
                    UpdatePropertyEnabled(nameof(BasePcbRoutingInteractiveProcessViewModel.PreferredClearanceRatio));
                    break;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.DisplayClearanceBounds):
                    UpdatePropertyEnabled(nameof(BasePcbRoutingInteractiveProcessViewModel.ReduceClearanceDisplayArea));
                    break;
                case nameof(BasePcbRoutingInteractiveProcessViewModel.ShowWarningMessage):
                    UpdatePropertyVisible(nameof(BasePcbRoutingInteractiveProcessViewModel.WarningMessage));
                    break;
            }
        }

        /// <summary>
        /// Each trigger touches a separate set of rows, so the order of these four calls does not
        /// affect the result.
        /// </summary>
        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(BasePcbRoutingInteractiveProcessViewModel.UseViaTemplates));
            UpdateDependentProperties(nameof(BasePcbRoutingInteractiveProcessViewModel.PreferredClearanceApply));
            UpdateDependentProperties(nameof(BasePcbRoutingInteractiveProcessViewModel.DisplayClearanceBounds));
            UpdateDependentProperties(nameof(BasePcbRoutingInteractiveProcessViewModel.ShowWarningMessage));
        }
    }
}
