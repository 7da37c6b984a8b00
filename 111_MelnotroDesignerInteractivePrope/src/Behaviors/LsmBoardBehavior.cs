/*
 * Decides which fields of a board's property grid are shown and which can be edited, and keeps
 * those states current as the view model's flags change. GetPropertyVisible and GetPropertyEnabled
 * hold the rules, and each rule reads flags on the view model. UpdateDependentProperties maps a
 * changed flag to the fields whose rules read it and calls the base refresh methods for those
 * fields. SetInitialState replays that mapping for the input flags so the grid starts in a
 * consistent state. A new rule that reads another flag needs a matching case in
 * UpdateDependentProperties, or its field will not be refreshed through this mapping.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Autofac;
using Melnotro.LayerStackManager;
using System.Collections.Concurrent;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Behaviors
{
    public class LsmBoardBehavior : BaseBehavior<Lsm2BoardViewModel>
    {
        public LsmBoardBehavior(BaseViewModel viewModel) : base(viewModel)
        {

        }

        /// <summary>
        /// Rules are chosen by property name, so each case label must match the view model's
        /// property name exactly.
        /// </summary>
        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case "LayerId":
                case "ParentLayerId":
                    // Both flags must hold, so a selected stack without a parent still hides the
                    // layer ids.
                    return ViewModel.HasParent && ViewModel.IsStackSelected;
                case "IsLeftIntrusionsLinked":
                case "IntrusionLeftTop":
                case "IntrusionLeftBottom":
                    // For example, IsRigidFlex2 true, HasParent true and MaterialUsage CorePreg
                    // show the left trio; any other usage hides it.
                    return ViewModel.IsRigidFlex2
                        && ViewModel.HasParent
                        && ViewModel.MaterialUsage == MaterialUsage.CorePreg;
                case "IsRightIntrusionsLinked":
                case "IntrusionRightTop":
                case "IntrusionRightBottom":
                    // This is the left-side rule plus IsRootForSection, so with IsRootForSection
                    // false the left trio shows and the right trio stays hidden.
                    return ViewModel.IsRigidFlex2
                        && ViewModel.IsRootForSection
                        && ViewModel.HasParent
                        && ViewModel.MaterialUsage == MaterialUsage.CorePreg;
                case "IsStackSelected":
                    return ViewModel.IsStackSelected;
                case "SectionName":
                    return ViewModel.IsSectionSelected;
                case "MaterialUsage":
                case "MatchStatus":
                case "RealisticRatio":
                    return ViewModel.IsRigidFlex2;
                // Any name without a case, including one that is misspelled, stays visible.
                default:
                    return true;
            }
        }

        /// <summary>
        /// StackSource is read-only here, and each bottom intrusion is editable only while its
        /// side's link flag is off; names without a case fall back to the base rule.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case "StackSource":
                    return false;
                case "IntrusionRightBottom":
                    // For example, IsRightIntrusionsLinked true disables IntrusionRightBottom,
                    // while IntrusionRightTop goes through the base rule.
                    return !ViewModel.IsRightIntrusionsLinked;
                case "IntrusionLeftBottom":
                    return !ViewModel.IsLeftIntrusionsLinked;
                default:
                    return base.GetPropertyEnabled(propertyName);
            }
        }

        /// <summary>
        /// Maps each changed input to the fields whose visibility or enabled state depends on it.
        /// Both left and right intrusions are refreshed on HasParent, since their rules read it.
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "HasParent":
                    // The layer id rule also reads HasParent, so the ids are refreshed together
                    // with the six intrusion fields.
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.LayerId));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.ParentLayerId));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IsLeftIntrusionsLinked));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionLeftTop));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionLeftBottom));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IsRightIntrusionsLinked));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionRightTop));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionRightBottom));
                    break;
                case "IsRootForSection":
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IsRightIntrusionsLinked));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionRightTop));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionRightBottom));
                    break;
                case "IsStackSelected":
                    // IsStackSelected is itself a grid field whose visibility depends on its own
                    // value, so it is refreshed along with the layer ids.
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IsStackSelected));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.LayerId));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.ParentLayerId));
                    break;
                case "IsSectionSelected":
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.SectionName));
                    break;
                case "IsRightIntrusionsLinked":
                    // A link flag changes only the enabled state of the matching bottom field, not
                    // its visibility.
                    UpdatePropertyEnabled(nameof(Lsm2BoardViewModel.IntrusionRightBottom));
                    break;
                case "IsLeftIntrusionsLinked":
                    UpdatePropertyEnabled(nameof(Lsm2BoardViewModel.IntrusionLeftBottom));
                    break;
                case nameof(Lsm2BoardViewModel.MaterialUsage):
                    // Every intrusion rule compares MaterialUsage with CorePreg, so all six
                    // intrusion fields are refreshed.
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IsLeftIntrusionsLinked));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionLeftTop));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionLeftBottom));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IsRightIntrusionsLinked));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionRightTop));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionRightBottom));
                    break;
                case nameof(Lsm2BoardViewModel.IsRigidFlex2):
                    // IsRigidFlex2 gates nine fields: the three rigid-flex-only fields and both
                    // intrusion trios.
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.RealisticRatio));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.MatchStatus));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.MaterialUsage));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IsLeftIntrusionsLinked));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionLeftTop));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionLeftBottom));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IsRightIntrusionsLinked));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionRightTop));
                    UpdatePropertyVisible(nameof(Lsm2BoardViewModel.IntrusionRightBottom));
                    break;
            }
        }

        public override void SetInitialState()
        {
            // Runs each input flag through the mapping so every gated field gets its first state.
            // MaterialUsage has no call of its own because the IsRigidFlex2 case refreshes the
            // same six fields. Fields refreshed more than once reread the same view model values.
            UpdateDependentProperties("HasParent");
            UpdateDependentProperties("IsStackSelected");
            UpdateDependentProperties("IsRootForSection");
            UpdateDependentProperties("IsSectionSelected");
            UpdateDependentProperties(nameof(Lsm2BoardViewModel.IsRightIntrusionsLinked));
            UpdateDependentProperties(nameof(Lsm2BoardViewModel.IsLeftIntrusionsLinked));

            // StackSource has no input flag that maps to it, so its fixed disabled state is pushed
            // directly.
            UpdatePropertyEnabled(nameof(Lsm2BoardViewModel.StackSource));
            UpdateDependentProperties(nameof(Lsm2BoardViewModel.IsRigidFlex2));
        }
    }
}
