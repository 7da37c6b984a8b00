/*
 * Wraps one PartChoiceMapping, which holds a name field name and a part-number field name, for
 * editing. Each setter writes to the wrapped object. When the value really changes, the setter
 * sends the handler the full before-and-after pair, and it raises the property change in every
 * case. The Wrapper properties adapt the strings to SourceParameterInfo. Remove takes the mapping
 * out of the shared list and notifies the handler.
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
    public class PartChoiceMappingWrapper : BaseWrapper<PartChoiceMapping>, IPartChoiceMapping
    {
        /// <summary>
        /// This is null for the display-value and empty-value constructors. Calls on it use ?., so
        /// those wrappers skip notification.
        /// </summary>
        private INotificationSettingsChanged notificationHandler;

        public IEnumerable<IPartChoiceMapping> Wrappers { get; }
        public List<PartChoiceMapping> MappingList { get; }

        public PartChoiceMappingWrapper(PartChoiceMapping wrappedObject, List<PartChoiceMapping> mappingList, INotificationSettingsChanged notificationHandler)
            : base(wrappedObject)
        {
            // The wrapper lists itself as its only wrapper, like a group edit with a single item.
            Wrappers = new[] { this };
            MappingList = mappingList;
            this.notificationHandler = notificationHandler;
        }

        public PartChoiceMappingWrapper(PartChoiceMapping wrappedObject, string displayValue)
            : base(wrappedObject, displayValue)
        {

        }

        public PartChoiceMappingWrapper(string emptyValue)
            : base(emptyValue)
        {

        }

        #region Properties

        public string NameFieldName
        {
            get => WrappedObject.NameFieldName;
            set
            {
                // The comparison is ordinal, so a change of letter case alone counts as a change.
                if (!string.Equals(value, WrappedObject.NameFieldName))
                {
                    string prevValue = WrappedObject.NameFieldName;
                    WrappedObject.NameFieldName = value;
                    // The arguments are old name, old part number, new name, new part number. The
                    // part number does not change here, so it appears twice. Example: changing the
                    // name from "A" to "B" with part number "P" sends ("A","P","B","P").
                    notificationHandler?.PartChoiceMappingChanged(prevValue, WrappedObject.PartNumberFieldName, WrappedObject.NameFieldName, WrappedObject.PartNumberFieldName);
                }

                NotifyPropertyChanged(nameof(NameFieldName));
            }
        }

        public string PartNumberFieldName
        {
            get => WrappedObject.PartNumberFieldName;
            set
            {
                if (!string.Equals(value, WrappedObject.PartNumberFieldName))
                {
                    string prevValue = WrappedObject.PartNumberFieldName;
                    WrappedObject.PartNumberFieldName = value;
                    // Uses the same argument order as the name setter; only the part number
                    // differs between old and new.
                    notificationHandler?.PartChoiceMappingChanged(WrappedObject.NameFieldName, prevValue, WrappedObject.NameFieldName, WrappedObject.PartNumberFieldName);
                }

                NotifyPropertyChanged(nameof(PartNumberFieldName));
            }
        }

        public SourceParameterInfo NameFieldNameWrapper
        {
            // A new SourceParameterInfo is built on each read. Setting keeps only value.Name and
            // passes it through the change detection of the matching string property.
            get => new SourceParameterInfo(NameFieldName, false);
            set => NameFieldName = value.Name;
        }

        public SourceParameterInfo PartNumberFieldNameWrapper
        {
            get => new SourceParameterInfo(PartNumberFieldName, false);
            set => PartNumberFieldName = value.Name;
        }

        #endregion

        public void GetError(ErrorInfo info)
        {

        }

        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            // A field is flagged only when it is empty while its partner is filled, so a mapping
            // with both fields empty passes. Example: an empty name with part number "P" flags
            // NameFieldNameWrapper; both empty flags nothing.
            if (Utils.IsSameText(propertyName, nameof(NameFieldNameWrapper)) && string.IsNullOrEmpty(NameFieldName) && !string.IsNullOrEmpty(PartNumberFieldName)
                || Utils.IsSameText(propertyName, nameof(PartNumberFieldNameWrapper)) && string.IsNullOrEmpty(PartNumberFieldName) && !string.IsNullOrEmpty(NameFieldName))
            {
                info.ErrorType = ErrorType.Critical;
                info.ErrorText = "Value cannot be empty";
            }
        }

        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(NameFieldName));
            NotifyPropertyChanged(nameof(PartNumberFieldName));
        }

        public void Remove()
        {
            // The mapping is removed from the shared list before the handler is told, and both
            // field names are passed as the key.
            MappingList.Remove(WrappedObject);
            notificationHandler?.PartChoiceMappingRemoved(WrappedObject.NameFieldName, PartNumberFieldName);
        }
    }
}
