/*
 * Adapts one violation setting to IMigrationCheck for the properties panel. Kind and description
 * are read from the setting and the level can be edited. Level changes are forwarded to the owning
 * configuration through an optional notification handler.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.DataModel;
using LibraryMigrator.Contracts.Interfaces;
using LibraryMigrator.Contracts.Violations;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers
{
    public class MigrationCheckWrapper : BaseWrapper<ViolationSettingsBase>, IMigrationCheck
    {
        /// <summary>
        /// Holds only this wrapper when the first constructor is used; the other constructors leave
        /// it null.
        /// </summary>
        public IEnumerable<IMigrationCheck> Wrappers { get; }

        /// <summary>
        /// Set only by the first constructor; the other constructors leave it null.
        /// </summary>
        private INotificationSettingsChanged notificationHandler;

        public bool IsDefinedLevel => true;

        public MigrationCheckWrapper(ViolationSettingsBase wrappedObject, INotificationSettingsChanged notificationHandler)
            : base(wrappedObject)
        {
            this.notificationHandler = notificationHandler;
            this.Wrappers = new[] { this };
        }

        public MigrationCheckWrapper(ViolationSettingsBase wrappedObject, string displayValue)
            : base(wrappedObject, displayValue)
        {
        }

        public MigrationCheckWrapper(string emptyValue)
            : base(emptyValue)
        {
        }

        public ViolationKind Kind => WrappedObject.Kind;

        public string Description => WrappedObject.Description;

        public ViolationLevel Level
        {
            get
            {
                return WrappedObject.Level;
            }
            set
            {
                // The wrapped level and the handler are touched only when the value differs, but
                // the property-changed notification is raised on every assignment. With a null
                // handler the change is stored without being forwarded.
                if(value != WrappedObject.Level)
                {
                    WrappedObject.Level = value;
                    notificationHandler?.ViolationLevelChanged(WrappedObject.Kind, WrappedObject.Level);
                }

                NotifyPropertyChanged(nameof(Level));
            }
        }

        /// <summary>
        /// Writes the default level directly and bypasses the Level setter, so neither the handler
        /// nor property-changed listeners are notified.
        /// </summary>
        public void ResetToDefault()
        {
            WrappedObject.Level = WrappedObject.DefaultLevel;
        }

        /// <summary>
        /// Raises notifications for Description and Level only; Kind is not included.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Description));
            NotifyPropertyChanged(nameof(Level));
        }
    }
}
