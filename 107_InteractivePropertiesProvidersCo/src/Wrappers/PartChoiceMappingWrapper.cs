/*
 * Wraps one ComponentPartChoiceMapping, a manufacturer column paired with a part number column,
 * for editing and validation. Both column setters skip unchanged values and otherwise write
 * through and notify. The Info properties convert between plain names and TableColumnInfo values.
 * Validation through IDXDataErrorInfo flags whichever column is empty while the other is filled.
 * Removal hands the wrapped mapping back to the shared DataSourceTableMapper.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using JetBrains.Annotations;

using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using ComponentSync.Server.Mapping;
using LibraryMigrator.Contracts;

namespace InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers
{
    public class PartChoiceMappingWrapper : BaseWrapper<ComponentPartChoiceMapping>, IPartChoiceMappingWrapper, IDXDataErrorInfo
    {
        public PartChoiceMappingWrapper([NotNull] ComponentPartChoiceMapping wrappedObject, [NotNull] DataSourceTableMapper dataSourceTableMapper) :base(wrappedObject)
        {
            // Lists itself as its only member, so the same object serves as a one-item group.
            this.Wrappers = new[] {this };
            TableMapper = dataSourceTableMapper;
        }

        public DataSourceTableMapper TableMapper { get; }

        public string ManufacturerColumn
        {
            get { return WrappedObject.ManufacturerColumn; }
            set
            {
                if (string.Equals(ManufacturerColumn, value))
                {
                    return;
                }

                WrappedObject.ManufacturerColumn = value;
                NotifyPropertyChanged(nameof(ManufacturerColumn));
            }
        }

        public string PartNumberColumn
        {
            get { return WrappedObject.PartNumberColumn; }
            set
            {
                if (string.Equals(PartNumberColumn, value))
                {
                    return;
                }

                WrappedObject.PartNumberColumn = value;
                NotifyPropertyChanged(nameof(PartNumberColumn));
            }
        }

        public TableColumnInfo ManufacturerColumnInfo
        {
            get
            {
                // New instance per read with IsUsed false; unlike ParameterMappingWrapper, an
                // empty column gets no placeholder, so the name may be null or empty.
                return new TableColumnInfo(this.ManufacturerColumn, false);
            }
            set
            {
                // A null info clears the column to null.
                ManufacturerColumn = value?.ColumnName;
            }
        }
        public TableColumnInfo PartNumberColumnInfo
        {
            get
            {
                return new TableColumnInfo(this.PartNumberColumn, false);
            }
            set
            {
                PartNumberColumn = value?.ColumnName;
            }
        }

        public void GetError(ErrorInfo info)
        {
        }

        /// <summary>
        /// Example: an empty ManufacturerColumn with PartNumberColumn "PN" reports the error on
        /// ManufacturerColumnInfo only, while both empty or both filled report nothing; names are
        /// matched via Utils.IsSameText against the Info property names, not the plain column
        /// names.
        /// </summary>
        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            if (((Utils.IsSameText(propertyName, nameof(ManufacturerColumnInfo))) && (string.IsNullOrEmpty(this.ManufacturerColumn) && !string.IsNullOrEmpty(this.PartNumberColumn))) ||
                ((Utils.IsSameText(propertyName, nameof(PartNumberColumnInfo))) && string.IsNullOrEmpty(PartNumberColumn) && !string.IsNullOrEmpty(this.ManufacturerColumn)))
            {
                info.ErrorType = ErrorType.Default;
                info.ErrorText = "Value cannot be empty";
            }
        }

        /// <summary>
        /// Announces only the two name properties; the Info properties are not re-announced by this
        /// call.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(ManufacturerColumn));
            NotifyPropertyChanged(nameof(PartNumberColumn));
        }

        public void Remove()
        {
            // Hands the wrapped mapping itself to the mapper; the wrapper leaves
            // DataSourceTableDataObject.PartChoiceMappings when that property is next read and
            // rebuilt.
            TableMapper.RemoveComponentPartChoiceMapping(this.WrappedObject);
        }

        public System.Collections.Generic.IEnumerable<IPartChoiceMappingWrapper> Wrappers { get; }

        /// <summary>
        /// The explicit interface member returns the same one-item list.
        /// </summary>
        System.Collections.Generic.IEnumerable<IPartChoiceMappingWrapper> IWrapperGroupEdit<IPartChoiceMappingWrapper>.Wrappers => this.Wrappers;
    }
}
