/*
 * Lets a group of part-choice mapping wrappers be edited as one object through the same interface
 * a single wrapper exposes. Each property getter passes the base GetPropertyValue a lambda
 * selecting that member. Each setter passes the base SetValue a lambda that assigns the member,
 * then raises a change notice under the property's name. GetPropertyError flags a column info
 * property when its column is empty while the other column is filled.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using ComponentSync.Server.Mapping;
using DevExpress.XtraEditors.DXErrorProvider;
using LibraryMigrator.Contracts;

namespace InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers
{
    public class PartChoiceMappingWrapperGroupEdit : WrapperGroupEditBase<IPartChoiceMappingWrapper>, IPartChoiceMappingWrapper
    {
        public PartChoiceMappingWrapperGroupEdit(IEnumerable<IPartChoiceMappingWrapper> wrappers, IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, analyticsService)
        {
        }

        public PartChoiceMappingWrapperGroupEdit(IEnumerable<IPartChoiceMappingWrapper> wrappers, IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, viewModel, analyticsService)
        {
        }

        public void NotifyPropertiesChanged()
        {
        }

        public string ManufacturerColumn
        {
            get => GetPropertyValue(p => p.ManufacturerColumn);
            // The change notice is raised only after SetValue returns, so a handler that reads the
            // property gets the value after the write.
            set
            {
                SetValue(p => p.ManufacturerColumn = value);
                OnPropertyChanged(nameof(ManufacturerColumn));
            }
        }

        public string PartNumberColumn
        {
            get => GetPropertyValue(p => p.PartNumberColumn);
            set
            {
                SetValue(p => p.PartNumberColumn = value);
                OnPropertyChanged(nameof(PartNumberColumn));
            }
        }

        public TableColumnInfo ManufacturerColumnInfo
        {
            get => GetPropertyValue(p => p.ManufacturerColumnInfo);
            set
            {
                SetValue(p => p.ManufacturerColumnInfo = value);
                OnPropertyChanged(nameof(ManufacturerColumnInfo));
            }
        }

        public TableColumnInfo PartNumberColumnInfo
        {
            get => GetPropertyValue(p => p.PartNumberColumnInfo);
            set
            {
                SetValue(p => p.PartNumberColumnInfo = value);
                OnPropertyChanged(nameof(PartNumberColumnInfo));
            }
        }

        public void GetError(ErrorInfo info)
        {
        }

        /// <summary>
        /// The &amp;&amp; tests bind tighter than ||, so each column is checked only against its
        /// own Info property name. For example, with propertyName "ManufacturerColumnInfo",
        /// ManufacturerColumn empty and PartNumberColumn "X", the error text is set. If both
        /// columns are empty, no error is set, so a mapping left wholly blank passes.
        /// </summary>
        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            if (Utils.IsSameText(propertyName, nameof(ManufacturerColumnInfo)) && string.IsNullOrEmpty(ManufacturerColumn) && !string.IsNullOrEmpty(PartNumberColumn)
                || Utils.IsSameText(propertyName, nameof(PartNumberColumnInfo)) && string.IsNullOrEmpty(PartNumberColumn) && !string.IsNullOrEmpty(ManufacturerColumn))
            {
                info.ErrorType = ErrorType.Default;
                info.ErrorText = "Value cannot be empty";
            }
        }

        /// <summary>
        /// Exposes the base Wrappers as the group interface's typed sequence.
        /// </summary>
        IEnumerable<IPartChoiceMappingWrapper> IWrapperGroupEdit<IPartChoiceMappingWrapper>.Wrappers => Wrappers;

        /// <summary>
        /// Routes the non-generic interface's Remove to the base implementation.
        /// </summary>
        void IWrapperGroupEdit.Remove() => base.Remove();
    }
}
