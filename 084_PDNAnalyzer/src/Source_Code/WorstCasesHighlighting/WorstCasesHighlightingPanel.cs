/*
 * Lets the user set worst-case highlighting options and step through the located places, syncing
 * the radio buttons and check box with the helper's settings in both directions. The panel stays
 * disabled until SetHelper supplies a helper, and only then are the CheckedChanged handlers
 * attached, so no option change can reach a missing helper. A user change writes all three
 * settings back, refreshes the helper and redraws the navigation controls. Each navigation button
 * click also redraws them after moving through the locations.
 */
using System;
using System.Windows.Forms;

namespace PDNAnalyzer.Source_Code.WorstCasesHighlighting
{
    public partial class WorstCasesHighlightingPanel : UserControl
    {
        /// <summary>
        /// Assigned only through SetHelper; the handlers and the navigation update read settings
        /// and location state from it.
        /// </summary>
        public Helper HighlightingHelper { get; private set; }

        public WorstCasesHighlightingPanel()
        {
            InitializeComponent();
            WorstCasesHighlightingGroupBox.Enabled = false;
        }

        /// <summary>
        /// The view is filled from the settings and the navigation controls are updated before the
        /// group box is enabled, so the user first sees controls that match the helper.
        /// </summary>
        public void SetHelper(Helper highlightingHelper)
        {
            HighlightingHelper = highlightingHelper;
            UpdateViewFromSettings();
            UpdateNavigationContours();
            WorstCasesHighlightingGroupBox.Enabled = true;
        }

        private void FilterChanged(object sender, EventArgs e)
        {
            UpdateSettingsFromView();
        }

        private void ScopeChanged(object sender, EventArgs e)
        {
            UpdateSettingsFromView();
        }

        private void NeedHighlightChanged(object sender, EventArgs e)
        {
            UpdateSettingsFromView();
        }

        private void SetDelegates()
        {
            // Detaching first keeps each handler attached only once, however often this runs.
            RemoveDelegates();

            DesignRadioButton.CheckedChanged += ScopeChanged;
            InViewRadioButton.CheckedChanged += ScopeChanged;
            MaximaRadioButton.CheckedChanged += FilterChanged;
            MinimaRadioButton.CheckedChanged += FilterChanged;
            HighlightWorstCasesCheckBox.CheckedChanged += NeedHighlightChanged;
        }

        private void RemoveDelegates()
        {
            DesignRadioButton.CheckedChanged -= ScopeChanged;
            InViewRadioButton.CheckedChanged -= ScopeChanged;
            MaximaRadioButton.CheckedChanged -= FilterChanged;
            MinimaRadioButton.CheckedChanged -= FilterChanged;
            HighlightWorstCasesCheckBox.CheckedChanged -= NeedHighlightChanged;
        }

        private void UpdateViewFromSettings()
        {
            // Handlers stay detached while Checked is set from code, so these assignments neither
            // write back into the settings nor trigger a refresh while the controls are only
            // partly updated.
            RemoveDelegates();

            DesignRadioButton.Checked = (HighlightingHelper.HighlightingSettings.ScopeFrom == WorstCasesHighlightingSettings.Scope.Design);
            InViewRadioButton.Checked = (HighlightingHelper.HighlightingSettings.ScopeFrom == WorstCasesHighlightingSettings.Scope.InView);
            MaximaRadioButton.Checked = (HighlightingHelper.HighlightingSettings.FilterBy == WorstCasesHighlightingSettings.Filter.Maxima);
            MinimaRadioButton.Checked = (HighlightingHelper.HighlightingSettings.FilterBy == WorstCasesHighlightingSettings.Filter.Minima);
            HighlightWorstCasesCheckBox.Checked = HighlightingHelper.HighlightingSettings.NeedHighlight;

            SetDelegates();
        }

        /// <summary>
        /// Reports whether the controls differ from the stored settings. An unchecked Maxima button
        /// is read as Minima, and an unchecked Design button is read as InView.
        /// </summary>
        public bool CheckChanges()
        {
            if (HighlightingHelper.HighlightingSettings.FilterBy != (MaximaRadioButton.Checked ? WorstCasesHighlightingSettings.Filter.Maxima : WorstCasesHighlightingSettings.Filter.Minima))
            {
                return true;
            }
            if (HighlightingHelper.HighlightingSettings.ScopeFrom != (DesignRadioButton.Checked ? WorstCasesHighlightingSettings.Scope.Design : WorstCasesHighlightingSettings.Scope.InView))
            {
                return true;
            }
            if (HighlightingHelper.HighlightingSettings.NeedHighlight != HighlightWorstCasesCheckBox.Checked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the view into the settings and refreshes even when nothing differs.
        /// </summary>
        public void ForcedUpdate()
        {
            UpdateSettingsFromView(true);
        }

        private void UpdateSettingsFromView(bool forced = false)
        {
            // A call that is not forced returns when the controls already match the settings, so
            // events that change nothing leave the helper untouched.
            if (!forced && !CheckChanges())
            {
                return;
            }

            HighlightingHelper.HighlightingSettings.FilterBy = (MaximaRadioButton.Checked ?
                WorstCasesHighlightingSettings.Filter.Maxima : WorstCasesHighlightingSettings.Filter.Minima);
            HighlightingHelper.HighlightingSettings.ScopeFrom = (DesignRadioButton.Checked ?
                WorstCasesHighlightingSettings.Scope.Design : WorstCasesHighlightingSettings.Scope.InView);
            HighlightingHelper.HighlightingSettings.NeedHighlight = HighlightWorstCasesCheckBox.Checked;

            HighlightingHelper.Refresh(Helper.ResetMode.NotReset, false);
            // Runs after the refresh so the buttons reflect the new location count and position.
            UpdateNavigationContours();
        }

        private void NavigateToLocationButton_Click(object sender, EventArgs e)
        {
            HighlightingHelper.Navigate();
            UpdateNavigationContours();
        }

        private void PrevLocationButton_Click(object sender, EventArgs e)
        {
            HighlightingHelper.ShowPrev();
            UpdateNavigationContours();
        }

        private void NextLocationButton_Click(object sender, EventArgs e)
        {
            HighlightingHelper.ShowNext();
            UpdateNavigationContours();
        }

        private void MinMaxButton_Click(object sender, EventArgs e)
        {
            HighlightingHelper.GoToFirst(true);
            UpdateNavigationContours();
        }

        /// <summary>
        /// Example: with 3 locations at index 2, Previous is enabled and Next is disabled; with no
        /// locations both are off whatever the index.
        /// </summary>
        private void UpdateNavigationContours()
        {
            int totalCount = HighlightingHelper.TotalLocationsCount;
            bool atLeasOneLocationExists = (totalCount > 0);

            PrevLocationButton.Enabled = atLeasOneLocationExists && (HighlightingHelper.CurrentLocationIndex > 0);
            NextLocationButton.Enabled = atLeasOneLocationExists && (HighlightingHelper.CurrentLocationIndex < totalCount - 1);

            MinMaxButton.Enabled = (totalCount > 0);
            // Replaces the designer's initial text: Best when filtering minima, Worst otherwise.
            MinMaxButton.Text = (HighlightingHelper.HighlightingSettings.FilterBy == WorstCasesHighlightingSettings.Filter.Minima) ? "Best" : "Worst";

            // A negative index leaves the previous place number in the box; the shown number is
            // 1-based.
            if (HighlightingHelper.CurrentLocationIndex >= 0)
            {
                PlaceNumTextBox.Text = (HighlightingHelper.CurrentLocationIndex + 1).ToString();
            }

            ValueTextBox.Text = PDNA.Common.StringUtils.DoubleToEngineerString(HighlightingHelper.CurrentLocationValue, 3);
            // The unit follows the load mesh kind: V for voltage, otherwise the current density
            // unit string.
            if (HighlightingHelper.Simulator.Settings.Visualisation.LoadMeshKind == Data.Settings.VisualisationSettings.LoadMeshType.Voltage)
            {
                ValueName.Text = "V";
            }
            else
            {
                ValueName.Text = HighlightingHelper.Simulator.Settings.Visualisation.GetCurrentDensityUnitString();
            }
        }
    }
}
