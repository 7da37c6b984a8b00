/*
 * Shows extra detail for the rule held in CurrentCell by keeping one ContentPresenter per rule
 * name inside the PART_MainGrid child grid. When CurrentCell changes, the callback collapses every
 * cached presenter. It then shows the presenter cached under the rule's name, or creates one with
 * the shared template selector and adds it to both the cache and the grid. The cache dictionary
 * comes from outside through CacheContentPresenters. If it is set after CurrentCell, nothing is
 * shown until CurrentCell changes again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.UI.Utils;
using Melnotro.ConstraintsManager.UI.Views.TemplateSelectors;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.Grids
{
    /// <summary>
    /// Interaction logic for RuleAdditionalDetailControl.xaml
    /// </summary>
    public partial class RuleAdditionalDetailControl
    {
        public RuleAdditionalDetailControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CurrentCellProperty =
            DependencyProperty.Register("CurrentCell",
                typeof(object),
                typeof(RuleAdditionalDetailControl),
                new PropertyMetadata(null, OnCurrentCellPropertyChanged));

        /// <summary>
        /// Typed as object, but the callback casts it to Dictionary&lt;string,
        /// ContentPresenter&gt;, so any other non-null value throws InvalidCastException.
        /// </summary>
        public static readonly DependencyProperty CacheContentPresentersProperty =
            DependencyProperty.Register("CacheContentPresenters",
                typeof(object),
                typeof(RuleAdditionalDetailControl),
                new PropertyMetadata(null));
        
        // ReSharper disable once InconsistentNaming
        public object CacheContentPresenters
        {
            get { return GetValue(CacheContentPresentersProperty); }
            set { SetValue(CacheContentPresentersProperty, value); }
        }

        public object CurrentCell
        {
            get { return GetValue(CurrentCellProperty); }
            set { SetValue(CurrentCellProperty, value); }
        }

        /// <summary>
        /// Static, so one selector instance serves every presenter created by every instance of
        /// this control.
        /// </summary>
        static readonly RuleAdditionalDetailTemplateSelector ruleAdditionalDetailTemplateSelector = new RuleAdditionalDetailTemplateSelector();
        private static void OnCurrentCellPropertyChanged(DependencyObject ruleDetailControl, DependencyPropertyChangedEventArgs e)
        {
            if (!(ruleDetailControl is RuleAdditionalDetailControl))
                return;

            object cell = ((RuleAdditionalDetailControl) ruleDetailControl).CurrentCell;

            if (cell is BaseRule)
            {
                Dictionary<string, ContentPresenter> cacheContentPresenters =
                    (Dictionary<string, ContentPresenter>)ruleDetailControl.GetValue(CacheContentPresentersProperty);

                string ruleName = ((BaseRule)cell).Name;
                // A null name or a missing cache leaves all existing presenters as they were,
                // including their visibility.
                if (ruleName != null && cacheContentPresenters != null)
                {
                    var mainGrid = FindChildHelper.FindChild<Grid>(ruleDetailControl, "PART_MainGrid");

                    // Hiding everything first means at most one cached presenter is visible
                    // afterwards: switching from rule "A" to rule "B" collapses A's presenter
                    // before B's is shown.
                    SetCollapsedVisibilityContentPresenters(cacheContentPresenters);

                    ContentPresenter contentPresenter;
                    // Presenters are keyed only by name, so two rule objects with the same name
                    // share one presenter, which is simply given the newer rule as content.
                    if (cacheContentPresenters.TryGetValue(ruleName, out contentPresenter))
                    {
                        contentPresenter.Content = cell;
                        contentPresenter.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // A new presenter starts Visible by default, which is why this branch sets
                        // no visibility.
                        contentPresenter = new ContentPresenter();
                        contentPresenter.Content = cell;
                        contentPresenter.ContentTemplateSelector = ruleAdditionalDetailTemplateSelector;
                        cacheContentPresenters.Add(ruleName, contentPresenter);
                        mainGrid.Children.Add(contentPresenter);
                    }
                }
            }
        }

        /// <summary>
        /// Collapses every cached presenter, skipping null entries, so only the one chosen
        /// afterwards is shown.
        /// </summary>
        private static void SetCollapsedVisibilityContentPresenters(Dictionary<string, ContentPresenter> cacheContentPresenters)
        {
            foreach (var cacheContentPresenter in cacheContentPresenters)
            {
                if (cacheContentPresenter.Value != null)
                {
                    cacheContentPresenter.Value.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
