/*
 * Scrolls the ScrollViewer inside a target ListView one step at a time, snapping the offset to
 * multiples of StepSize, and reports whether there is anything to scroll. Setting Target, and
 * Loaded after it, finds the first ScrollViewer in the list's visual tree and assigns it to the
 * ScrollViewer property. That setter moves a value-changed listener from the old viewer to the new
 * one and recomputes CanScroll. The listener watches ScrollableWidth or ScrollableHeight depending
 * on Orientation. The two step commands read and write the offset on that same axis, and with no
 * viewer both are disabled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Infrastructure.Wpf.Commands;
using Melnotro.Infrastructure.Wpf.Extensions;

namespace Melnotro.LayerStackManager.UI.Controls
{
    public class StepScroll : Control
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(ListView), typeof(StepScroll),
                new FrameworkPropertyMetadata(null, OnTargetChanged));

        public static readonly DependencyProperty StepSizeProperty =
            DependencyProperty.Register("StepSize", typeof(double), typeof(StepScroll),
                new FrameworkPropertyMetadata(1.0, OnStepChanged));

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(StepScroll),
                new FrameworkPropertyMetadata(Orientation.Horizontal, OnOrientationChanged));

        /// <summary>
        /// Registered read-only, so setting it needs this private key; bindings and styles cannot
        /// set it, and it starts false.
        /// </summary>
        private static readonly DependencyPropertyKey canScrollPropertyKey =
            DependencyProperty.RegisterReadOnly("CanScroll", typeof(bool), typeof(StepScroll),
                new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CanScrollProperty = canScrollPropertyKey.DependencyProperty;

        /// <summary>
        /// AddValueChanged on a DependencyPropertyDescriptor holds the handler strongly, which is
        /// why the subscription is removed whenever the viewer is replaced or cleared.
        /// </summary>
        private readonly DependencyPropertyDescriptor scrollableWidthDescriptor =
            DependencyPropertyDescriptor.FromProperty(ScrollViewer.ScrollableWidthProperty,
                typeof(ScrollViewer));

        private readonly DependencyPropertyDescriptor scrollableHeightDescriptor =
            DependencyPropertyDescriptor.FromProperty(ScrollViewer.ScrollableHeightProperty,
                typeof(ScrollViewer));

        private ScrollViewer scrollViewer;

        static StepScroll()
        {
            // Makes the control look up a theme style keyed by StepScroll for its template instead
            // of using Control's default.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StepScroll),
                new FrameworkPropertyMetadata(typeof(StepScroll)));
        }

        public StepScroll()
        {
            Loaded += StepScroll_Loaded;
            Unloaded += StepScroll_Unloaded;
            StepPrevCommand = new RelayCommand<object>(StepPrev, p => CanStepPrev(p));
            StepNextCommand = new RelayCommand<object>(StepNext, p => CanStepNext(p));
        }

        public ListView Target
        {
            get { return (ListView) GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public double StepSize
        {
            get { return (double) GetValue(StepSizeProperty); }
            set { SetValue(StepSizeProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation) GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool CanScroll
        {
            get { return (bool) GetValue(CanScrollProperty); }
            set { SetValue(canScrollPropertyKey, value); }
        }

        protected ScrollViewer ScrollViewer
        {
            get { return scrollViewer; }
            set
            {
                // Assigning the same viewer again returns here, so its listener is not removed and
                // re-added.
                if (Equals(scrollViewer, value))
                {
                    return;
                }
                if (scrollViewer != null)
                {
                    UnbindScrollViewer();
                }
                scrollViewer = value;
                if (scrollViewer != null)
                {
                    BindScrollViewer();
                }
                // This also runs for null: with no viewer ScrollableSize is null, the comparison
                // is false, and CanScroll drops to false.
                UpdateCanScroll();
            }
        }

        private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StepScroll) d).OnTargetChanged((ListView) e.OldValue, (ListView) e.NewValue);
        }

        private static void OnStepChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StepScroll) d).OnStepChanged((double) e.OldValue, (double) e.NewValue);
        }

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StepScroll) d).OnOrientationChanged((Orientation) e.OldValue, (Orientation) e.NewValue);
        }

        private void OnTargetChanged(ListView oldValue, ListView newValue)
        {
            // A Target whose template is not yet applied has no ScrollViewer, which leaves null
            // here; the Loaded handler searches again.
            ScrollViewer = newValue?.FindVisualChildren<ScrollViewer>().FirstOrDefault();
        }

        private void OnStepChanged(double oldValue, double newValue)
        {
        }

        private void OnOrientationChanged(Orientation oldValue, Orientation newValue)
        {
        }

        private void StepScroll_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer = Target?.FindVisualChildren<ScrollViewer>().FirstOrDefault();
        }

        private void StepScroll_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the viewer unhooks the size listener. A later Loaded searches Target again
            // and rebinds.
            ScrollViewer = null;
        }

        private void BindScrollViewer()
        {
            // The listener is attached to the axis the current Orientation selects, and
            // UnbindScrollViewer makes the same choice to find the listener to remove.
            if (Orientation == Orientation.Horizontal)
            {
                scrollableWidthDescriptor.AddValueChanged(ScrollViewer, ScrollableSizeChanged);
            }
            else
            {
                scrollableHeightDescriptor.AddValueChanged(ScrollViewer, ScrollableSizeChanged);
            }
        }

        private void UnbindScrollViewer()
        {
            if (Orientation == Orientation.Horizontal)
            {
                scrollableWidthDescriptor.RemoveValueChanged(ScrollViewer, ScrollableSizeChanged);
            }
            else
            {
                scrollableHeightDescriptor.RemoveValueChanged(ScrollViewer, ScrollableSizeChanged);
            }
        }

        private void ScrollableSizeChanged(object sender, EventArgs e)
        {
            UpdateCanScroll();
        }

        private void UpdateCanScroll()
        {
            // A null size compares false. ScrollableWidth and ScrollableHeight are 0 when the
            // content fits the viewport, so CanScroll is true only when there is overflow.
            CanScroll = ScrollableSize > 0;
        }

        private double? ScrollableSize => Orientation == Orientation.Horizontal
            ? ScrollViewer?.ScrollableWidth
            : ScrollViewer?.ScrollableHeight;

        private double? Offset
        {
            get
            {
                return Orientation == Orientation.Horizontal
                    ? ScrollViewer?.HorizontalOffset
                    : ScrollViewer?.VerticalOffset;
            }
            set
            {
                if (!value.HasValue)
                {
                    return;
                }
                if (Orientation == Orientation.Horizontal)
                {
                    ScrollViewer?.ScrollToHorizontalOffset(value.Value);
                }
                else
                {
                    ScrollViewer?.ScrollToVerticalOffset(value.Value);
                }
            }
        }

        public ICommand StepPrevCommand { get; }

        private void StepPrev(object dummy)
        {
            double minStep = 0;
            // Offset 47 with StepSize 20 gives n = 2.35, which rounds to 2, so the new offset is
            // (2 - 1) * 20 = 20. Math.Round rounds midpoints to even, so offset 50 (n = 2.5) also
            // lands on 20, while offset 70 (n = 3.5) rounds to 4 and lands on 60.
            var n = Offset / StepSize;
            // Math.Max keeps the step index from going negative: offset 8 with StepSize 20 rounds
            // 0.4 to 0, and 0 - 1 is clamped to 0. With no viewer n is null and the result is 0,
            // which the Offset setter then drops because ScrollViewer is null.
            Offset = Math.Max(minStep, Math.Round(n ?? 0) - 1) * StepSize;
        }

        private bool CanStepPrev(object dummy)
        {
            // A null offset compares false, so the command stays disabled until a viewer is found,
            // and at offset 0 there is no earlier step to go to.
            return Offset > 0;
        }

        public ICommand StepNextCommand { get; }

        private void StepNext(object dummy)
        {
            Offset = GetNextStepOffset();
        }

        /// <summary>
        /// Both checks are needed: the offset must be short of the end, and the next snapped step
        /// must not land beyond it.
        /// </summary>
        private bool CanStepNext(object dummy)
        {
            // Lifted comparisons with a null Offset or ScrollableSize are false, so with no viewer
            // the command is disabled. With size 100, StepSize 20 and offset 95, the next step is
            // min(100, 120) = 100, so one more step reaches the end.
            return Offset < ScrollableSize && ScrollableSize >= GetNextStepOffset();
        }

        /// <summary>
        /// Rounds to the nearest step index and adds one. The upper bound ScrollableSize is
        /// compared with the resulting distance. With size 100, StepSize 20 and offset 47:
        /// min(100, 3 * 20) = 60.
        /// </summary>
        private double GetNextStepOffset()
        {
            var n = ScrollableSize ?? 0;
            // The offset snaps to the nearest step before one is added: offset 31 with StepSize 20
            // rounds 1.55 to 2 and moves to 60 rather than 40.
            var n1 = Offset / StepSize;
            // With no viewer this gives min(0, 1 * StepSize) = 0.
            return Math.Min(n, (Math.Round(n1 ?? 0) + 1) * StepSize);
        }
    }
}
