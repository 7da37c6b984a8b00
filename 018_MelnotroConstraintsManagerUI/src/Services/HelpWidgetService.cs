/*
 * Shows a first-run help widget for the constraints views and moves it between two steps, Advanced
 * and Design. Views call RegisterStep with their widget element and a position. The first
 * registered view becomes the current step, and later registrations for a view already in the
 * table are ignored. ShowHelpWidget waits, then raises the show-state event, applies the current
 * step's position as the widget's margin and raises WidgetChanged; MoveNext and MovePrev repeat
 * the last two of these. The persisted ShowWidgets flag in the UISettings section and whether the
 * data provider has saved data decide whether the widget appears at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Melnotro.ConstraintsManager.Abstractions.DataProviders;
using Melnotro.ConstraintsManager.Abstractions.Integrations;
using Melnotro.ConstraintsManager.UI.Models;

namespace Melnotro.ConstraintsManager.UI.Services
{
    public class HelpWidgetService : IHelpWidgetService
    {
        private const string ShowWidgetsKey = "ShowWidgets";

        private readonly IDataProvider dataProvider;
        private readonly ISettingsService settingsService;

        public event EventHandler HelpWidgetShowStateChanged;
        public event EventHandler WidgetChanged;

        public bool CanShowHelpWidget { get; set; } = true;

        public HelpWidgetService(IDataProvider documentDataProvider, ISettingsService settingsService)
        {
            this.dataProvider = documentDataProvider;
            this.settingsService = settingsService;
        }
        
        /// <summary>
        /// Keyed by view; each entry holds the widget element and the top-left offset it is placed
        /// at for that step.
        /// </summary>
        private readonly Dictionary<ConstraintsViewType, Tuple<FrameworkElement, Point>> helpWidgetSteps = new Dictionary<ConstraintsViewType, Tuple<FrameworkElement, Point>>();
        public void RegisterStep(ConstraintsViewType viewType, FrameworkElement widget, Point position)
        {
            if (!this.CurrentWidgetStep.HasValue)
            {
                this.CurrentWidgetStep = viewType;
            }

            if (!this.helpWidgetSteps.ContainsKey(viewType))
            {
                this.helpWidgetSteps.Add(viewType, new Tuple<FrameworkElement, Point>(widget, position));
            }
        }

        /// <summary>
        /// Returns without effect when there is no data provider, the persisted flag is off, no
        /// step is registered, the provider already has saved data, or CanShowHelpWidget is false.
        /// </summary>
        public async void ShowHelpWidget()
        {
            if (this.dataProvider == null || !this.ShowHelpWidgets || !this.CurrentWidgetStep.HasValue ||
                !this.IsViewFirstRun ||
                !this.CanShowHelpWidget)
            {
                return;
            }

            // The half-second delay and the ApplicationIdle priority make the three steps run only
            // after work of higher dispatcher priority, such as layout and rendering, has been
            // processed.
            await System.Threading.Tasks.Task.Delay(500);
            await Dispatcher.CurrentDispatcher.BeginInvoke(
                    DispatcherPriority.ApplicationIdle,
                    new Action(() =>
                    {
                        this.OnHelpWidgetShowStateChanged();
                        this.ChangeWidgetPosition();
                        this.OnWidgetChanged();
                    }));
        }

        private void ChangeWidgetPosition()
        {
            // A current step must be a registered key, because the dictionary indexer throws for a
            // missing one. With no current step the first entry is used, or null when the table is
            // empty.
            var currentHelpWidgetStep =
                this.CurrentWidgetStep.HasValue
                    ? this.helpWidgetSteps[this.CurrentWidgetStep.Value]
                    : this.helpWidgetSteps.Values.FirstOrDefault();

            if (currentHelpWidgetStep != null)
            {
                // The stored point becomes the left and top margin of the widget element.
                currentHelpWidgetStep.Item1.Margin = new Thickness(currentHelpWidgetStep.Item2.X,
                    currentHelpWidgetStep.Item2.Y, 0, 0);
            }
        }

        /// <summary>
        /// Writes CanShowHelpWidget into the persisted flag, so hiding while CanShowHelpWidget is
        /// false turns help widgets off for later sessions.
        /// </summary>
        public void HideHelpWidget()
        {
            this.ShowHelpWidgets = this.CanShowHelpWidget;
            this.CurrentWidgetStep = null;
            this.OnHelpWidgetShowStateChanged();
        }

        public ConstraintsViewType? CurrentWidgetStep { get; private set; } = null;

        public bool IsHelpWidgetShown => this.CurrentWidgetStep != null;

        /// <summary>
        /// True when the provider reports no saved data or when there is no provider at all.
        /// </summary>
        private bool IsViewFirstRun => !(this.dataProvider?.HasSavedData ?? false);

        /// <summary>
        /// Only Advanced moves forward, to Design; from any other step the position is still
        /// reapplied and WidgetChanged is still raised.
        /// </summary>
        public void MoveNext()
        {
            if (this.CurrentWidgetStep == ConstraintsViewType.Advanced)
            {
                this.CurrentWidgetStep = ConstraintsViewType.Design;
            }

            this.ChangeWidgetPosition();
            this.OnWidgetChanged();
        }

        public bool CanMoveNext()
        {
            return this.CurrentWidgetStep != null && this.CurrentWidgetStep != ConstraintsViewType.Design;
        }

        public void MovePrev()
        {
            if (this.CurrentWidgetStep == ConstraintsViewType.Design)
            {
                this.CurrentWidgetStep = ConstraintsViewType.Advanced;
            }

            this.ChangeWidgetPosition();
            this.OnWidgetChanged();
        }

        public bool CanMovePrev()
        {
            return this.CurrentWidgetStep != null && this.CurrentWidgetStep != ConstraintsViewType.Advanced;
        }

        public void ClearSteps()
        {
            this.helpWidgetSteps.Clear();
        }

        private void OnHelpWidgetShowStateChanged() => this.HelpWidgetShowStateChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnWidgetChanged() => this.WidgetChanged?.Invoke(this, EventArgs.Empty);

        public bool ShowHelpWidgets
        {
            get => this.GetShowHelpWidgets();
            set => this.SetShowHelpWidgets(value);
        }

        /// <summary>
        /// Defaults to true with no settings service or an empty stored value. Stored text that
        /// bool.TryParse rejects reads as false, since the out value is then false.
        /// </summary>
        private bool GetShowHelpWidgets()
        {
            if (this.settingsService != null)
            {
                var result = this.settingsService.ReadSection("UISettings", ShowWidgetsKey);
                if (!string.IsNullOrEmpty(result))
                {
                    bool.TryParse(result, out var resultBool);
                    return resultBool;
                }

                return true;
            }

            return true;
        }

        private void SetShowHelpWidgets(bool value)
        {
            // Stored as "True" or "False" through bool.ToString; nothing is written when there is
            // no settings service.
            this.settingsService?.WriteSection("UISettings", ShowWidgetsKey, value.ToString());
        }
    }
}
