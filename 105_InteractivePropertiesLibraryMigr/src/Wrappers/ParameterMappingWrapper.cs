/*
 * Wraps one ParameterMapping for editing. The ServerParameter, SourceParameter and Type setters
 * write straight to the wrapped object. When a value really changes, the setter passes the old and
 * new values to the optional notification handler. The property change is raised either way.
 * Remove takes the mapping out of the MappingList the wrapper was built with and reports the
 * removal. GetPropertyError reports empty fields as critical errors.
 */
using LibraryMigrator.Contracts;
using InteractiveProperties.LibraryMigrator.DataModel.Classes;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using DevExpress.XtraEditors.DXErrorProvider;
using LibraryMigrator.Contracts.Interfaces;
using System;
using System.Collections.Generic;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers
{
    public class ParameterMappingWrapper : BaseWrapper<ParameterMapping>, IParameterMapping
    {
        /// <summary>
        /// This is null for the display-value and empty-value constructors. Every call on it uses
        /// ?., so those wrappers skip notifications.
        /// </summary>
        private INotificationSettingsChanged notificationHandler;

        public IEnumerable<IParameterMapping> Wrappers { get; }
        public List<ParameterMapping> MappingList { get; }

        public ParameterMappingWrapper(ParameterMapping wrappedObject, List<ParameterMapping> mappingList, INotificationSettingsChanged notificationHandler)
            : base(wrappedObject)
        {
            // A single wrapper lists itself as its only wrapper, which gives it the same shape as
            // a group edit of one item.
            Wrappers = new[] { this };
            // The list is the caller's own list and is not copied, so Remove changes it in place.
            MappingList = mappingList;
            this.notificationHandler = notificationHandler;
        }

        public ParameterMappingWrapper(ParameterMapping wrappedObject, string displayValue)
            : base(wrappedObject, displayValue)
        {

        }

        public ParameterMappingWrapper(string emptyValue)
            : base(emptyValue)
        {

        }

        #region Properties

        public string ServerParameter
        {
            get => WrappedObject.ServerParameter;
            set
            {
                // The static string.Equals is ordinal and case-sensitive. A change of letter case
                // alone therefore counts as a change and is sent to the handler.
                if (!string.Equals(value, WrappedObject.ServerParameter))
                {
                    // The old value is captured before the write, so the handler receives both the
                    // old and the new value.
                    string prevValue = WrappedObject.ServerParameter;
                    WrappedObject.ServerParameter = value;
                    notificationHandler?.ParameterMappingServerParameterChanged(prevValue, WrappedObject.ServerParameter);
                }

                // Raised even when the value was unchanged.
                NotifyPropertyChanged(nameof(ServerParameter));
            }
        }

        public string SourceParameter
        {
            get => WrappedObject.SourceParameter;
            set
            {
                if (!string.Equals(value, WrappedObject.SourceParameter))
                {
                    string prevValue = WrappedObject.SourceParameter;
                    WrappedObject.SourceParameter = value;
                    // Along with the old and new source values, the handler gets the mapping's
                    // server parameter and type.
                    notificationHandler?.ParameterMappingSourceParameterChanged(WrappedObject.ServerParameter, WrappedObject.Type, prevValue, value);
                }

                NotifyPropertyChanged(nameof(SourceParameter));
            }
        }

        public string Type
        {
            get => WrappedObject.Type;
            set
            {
                if (!string.Equals(value, WrappedObject.Type))
                {
                    WrappedObject.Type = value;
                    // No previous type is passed. The handler gets the mapping's three current
                    // values after the write.
                    notificationHandler?.ParameterMappingTypeChanged(WrappedObject.ServerParameter, WrappedObject.SourceParameter, WrappedObject.Type);
                }

                NotifyPropertyChanged(nameof(Type));
            }
        }

        public DataSource Source => WrappedObject.Source;

        public bool IsRequired => WrappedObject.IsRequired;

        public bool IsImported => WrappedObject.IsImported;

        /// <summary>
        /// Adapts the SourceParameter string to SourceParameterInfo. Each get builds a new instance
        /// with false as the second argument. The setter keeps only value.Name and passes it
        /// through SourceParameter's change detection and notification.
        /// </summary>
        public SourceParameterInfo SourceParameterWrapper
        {
            get => new SourceParameterInfo(SourceParameter, false);
            set => SourceParameter = value.Name;
        }

        #endregion

        public void GetError(ErrorInfo info)
        {

        }

        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            // Only the property that was asked about is checked, and && binds tighter than ||, so
            // each line is a separate test. The source-parameter error is keyed on the name
            // SourceParameterWrapper, not on SourceParameter. Example: for "Type" with Type null,
            // a critical error is set; a non-empty Type leaves info untouched.
            if (Utils.IsSameText(propertyName, nameof(ServerParameter)) && string.IsNullOrEmpty(ServerParameter)
                || Utils.IsSameText(propertyName, nameof(SourceParameterWrapper)) && string.IsNullOrEmpty(SourceParameter)
                || Utils.IsSameText(propertyName, nameof(Type)) && string.IsNullOrEmpty(Type))
            {
                info.ErrorType = ErrorType.Critical;
                info.ErrorText = "Value cannot be empty";
            }
        }

        public void NotifyPropertiesChanged()
        {
            // Raises change events for all three editable strings without changing any data.
            NotifyPropertyChanged(nameof(ServerParameter));
            NotifyPropertyChanged(nameof(SourceParameter));
            NotifyPropertyChanged(nameof(Type));
        }

        public void Remove()
        {
            // The mapping is removed from the shared list using the default equality of
            // List.Remove, and the handler is then told, with the server parameter as key.
            MappingList.Remove(WrappedObject);
            notificationHandler?.ParameterMappingRemoved(WrappedObject.ServerParameter);
        }
    }
}
