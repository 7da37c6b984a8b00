/*
 * Declares the view model for a set of data objects: their type, count and display name, the
 * property list, the behaviors attached to it, and the view commands it receives. It also gives
 * per-property hooks for value converters and special string forms, and a timing pair for
 * measuring edits.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The view model the panel shows for a selection of data objects.
    /// </summary>
    public interface IViewModel
    {
        Type DataObjectType { get; }

        IEnumerable<IDataObject> DataObjects { get; set; }

        int ObjectCount { get; }

        /// <summary>True when the panel shows several objects at once.</summary>
        bool MultiSelectionMode { get; }

        int SelectedObjectCount { get; }

        string ModelId { get; }

        string DataObjectTypeDisplayName { get; }

        bool IsUpdating { get; }

        bool IsDialogMode { get; }

        bool IsPlacing { get; }

        bool ShowTitle { get; set; }

        bool NeedsDisplayObjectCount { get; }

        event EventHandler EndUpdateCompleted;

        void ImmediateCleanupExternalObjects();

        IViewModelPropertyCollection GetPropertyList();

        string GetSystemName();

        IEnumerable<Type> GetAssociatedBehaviorTypes();

        void AddBehavior(IBehavior behavior);

        void ViewCommandInvoked(string commandName);

        /// <summary>
        /// BeginUpdate and EndUpdate bracket a group of changes. EndUpdate reloads unless the
        /// caller passes false, and IsUpdating reports the bracket.
        /// </summary>
        void BeginUpdate();

        void EndUpdate(bool reload = true);

        IPostprocessValueConverter GetPostprocessValueConverter(string propertyName);

        bool CanShowSpecialStringForm(IViewModelProperty property);

        object GetPropertyValue(string propertyName);

        /// <summary>
        /// The stopwatch returned here is handed back to StopRecordTime together with the edited
        /// property's name.
        /// </summary>
        System.Diagnostics.Stopwatch StartRecordTime();

        void StopRecordTime(System.Diagnostics.Stopwatch start, string propertyName);
    }
}
