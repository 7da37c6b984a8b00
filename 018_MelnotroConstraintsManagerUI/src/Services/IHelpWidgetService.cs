/*
 * Contract for a step-by-step help overlay. Callers register one widget and position per view
 * type, then show, hide and page through the steps. CurrentWidgetStep names the view type of the
 * current step, or is null.
 */
using System;
using System.Windows;
using Melnotro.ConstraintsManager.UI.Models;

namespace Melnotro.ConstraintsManager.UI.Services
{
    /// <summary>
    /// The help widget that walks a first-time user through the editor's pages.
    /// </summary>
    public interface IHelpWidgetService
    {
        event EventHandler HelpWidgetShowStateChanged;

        event EventHandler WidgetChanged;

        bool CanShowHelpWidget { get; set; }

        ConstraintsViewType? CurrentWidgetStep { get; }

        bool IsHelpWidgetShown { get; }

        bool ShowHelpWidgets { get; set; }

        void RegisterStep(ConstraintsViewType viewType, FrameworkElement widget, Point position);

        void ShowHelpWidget();

        void HideHelpWidget();

        void MoveNext();

        bool CanMoveNext();

        void MovePrev();

        bool CanMovePrev();

        void ClearSteps();
    }
}
