using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.UI.Utils;
using Melnotro.ConstraintsManager.UI.Views.TemplateSelectors;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    /// <summary>
    /// The grid with all required rules.
    /// </summary>
    public partial class RuleScopeControl : UserControl
    {
        /// <summary>
        /// Template selector for rules.
        /// </summary>
        private static readonly RuleScopeTemplateSelector ruleScopeTemplateSelector = new RuleScopeTemplateSelector();

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="CurrentRule"  /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentRuleProperty = DependencyProperty.Register(
            "CurrentRule",
            typeof(object),
            typeof(RuleScopeControl),
            new PropertyMetadata(null, OnCurrentRulePropertyChanged));

        /// <summary>
        /// The source of the selected rule.
        /// </summary>
        public object CurrentRule
        {
            get { return GetValue(CurrentRuleProperty); }
            set { SetValue(CurrentRuleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CacheContentPresenters"  /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CacheContentPresentersProperty = DependencyProperty.Register(
            "CacheContentPresenters",
            typeof(object),
            typeof(RuleScopeControl));

        /// <summary>
        /// A cache of presenters.
        /// </summary>
        public object CacheContentPresenters
        {
            get { return GetValue(CacheContentPresentersProperty); }
            set { SetValue(CacheContentPresentersProperty, value); }
        }

        #endregion

        public RuleScopeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The method of processing a change in the source of a selected rule.
        /// </summary>
        /// <param name="ruleScopeControl">A target of the dependency property.</param>
        /// <param name="e">The arguments of the event.</param>
        private static void OnCurrentRulePropertyChanged(DependencyObject ruleScopeControl, DependencyPropertyChangedEventArgs e)
        {
            // The callback only acts on a RuleScopeControl whose CurrentRule is a BaseRule; any
            // other value leaves the visible presenters as they are.
            if (!(ruleScopeControl is RuleScopeControl))
            {
                return;
            }

            var currentRule = ((RuleScopeControl)ruleScopeControl).CurrentRule;

            if (!(currentRule is BaseRule))
            {
                return;
            }

            // The cache comes from outside through CacheContentPresenters and must be a
            // Dictionary<string, ContentPresenter>. Until it is set, rule changes are ignored, and
            // setting it later does not re-run this handler.
            var cacheContentPresenters =
                    (Dictionary<string, ContentPresenter>)ruleScopeControl.GetValue(CacheContentPresentersProperty);

            if (cacheContentPresenters == null)
            {
                return;
            }

            // The rule's Name is the cache key, so rules sharing a name share one presenter, and a
            // rule without a name is never shown.
            var ruleKey = ((BaseRule)currentRule)?.Name;

            if (ruleKey == null)
            {
                return;
            }

            var partMainGrid = FindChildHelper.FindChild<Grid>(ruleScopeControl, "PART_MainGrid");
            // Every cached presenter is hidden first, so only the current rule's presenter stays
            // visible.
            SetCollapsedVisibilityContentPresenters(cacheContentPresenters);

            // The first time a name is seen, a presenter is created and added to PART_MainGrid. It
            // stays both cached and in the grid from then on.
            if (!cacheContentPresenters.TryGetValue(ruleKey, out ContentPresenter currentPresenter))
            {
                currentPresenter = new ContentPresenter
                                       {
                                           Content = currentRule,
                                           ContentTemplateSelector = ruleScopeTemplateSelector
                                       };
                cacheContentPresenters.Add(ruleKey, currentPresenter);
                partMainGrid.Children.Add(currentPresenter);
                return;
            }

            // A cached presenter is reused: its content is swapped to the new rule object and it
            // is made visible again.
            currentPresenter.Content = currentRule;
            currentPresenter.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sets the visibility grid in the cache - <see cref="Visibility.Collapsed"/>.
        /// </summary>
        /// <param name="cacheContentPresenters">A cache of presenters.</param>
        private static void SetCollapsedVisibilityContentPresenters(Dictionary<string, ContentPresenter> cacheContentPresenters)
        {
            // Null cache entries are skipped.
            foreach (var cache in cacheContentPresenters)
            {
                if (cache.Value != null)
                {
                    cache.Value.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
