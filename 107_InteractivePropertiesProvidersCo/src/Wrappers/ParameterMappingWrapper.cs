/*
 * Wraps one ComponentParameterMapping for editing, forwarding reads and writes to the mapping and
 * raising change notifications only when a value actually changes. It translates an empty table
 * column to the "<Skip>" placeholder and back. For the "ID" parameter, it derives
 * IsRevisionParameter from the column choice. Removal is delegated to the shared
 * DataSourceTableMapper by parameter name.
 */
using JetBrains.Annotations;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using DevExpress.XtraEditors.DXErrorProvider;
using LibraryMigrator.Contracts;
using ComponentSync.Server.Mapping;

namespace InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers
{
    public class ParameterMappingWrapper : BaseWrapper<ComponentParameterMapping>, IParameterMappingWrapper
    {
        public ParameterMappingWrapper([NotNull] ComponentParameterMapping wrappedObject, [NotNull] DataSourceTableMapper dataSourceTableMapper) : base(wrappedObject)
        {
            // A single wrapper lists itself as its only member, so it can stand where a group of
            // wrappers is expected.
            this.Wrappers = new[] { this };
            TableMapper = dataSourceTableMapper;
        }
        public DataSourceTableMapper TableMapper { get; }
        public string ComponentParameter
        {
            get { return WrappedObject.ComponentParameter; }
            set
            {
                if (string.Equals(value, WrappedObject.ComponentParameter))
                {
                    return;
                }

                WrappedObject.ComponentParameter = value;
                NotifyPropertyChanged(nameof(ComponentParameter));
            }
        }

        public string TableColumn
        {
            get
            {
                // Example: a stored null or "" reads as "<Skip>", and "Price" reads as "Price".
                return string.IsNullOrEmpty(WrappedObject.TableColumn) ? "<Skip>" : WrappedObject.TableColumn;
            }
            set
            {
                // The check is against the raw stored value, so assigning "<Skip>" while the
                // stored column is empty still writes empty and notifies.
                if (string.Equals(value, WrappedObject.TableColumn))
                {
                    return;
                }

                WrappedObject.TableColumn = value == "<Skip>" ? string.Empty : value;
                NotifyPropertyChanged(nameof(TableColumn));

                // For the "ID" parameter, choosing "<Auto>" marks it as the revision parameter and
                // any other column clears the flag; the setter below notifies only if the flag
                // really changed.
                if (WrappedObject.ComponentParameter == "ID")
                {
                    IsRevisionParameter = value == "<Auto>";
                }
            }
        }

        public TableColumnInfo TableColumnInfo
        {
            get
            {
                // Built fresh on each read with IsUsed false, so it equals a list entry only when
                // that entry's IsUsed is also false.
                return new TableColumnInfo(this.TableColumn, false);
            }
            set
            {
                // A null info sets the column to null, which then reads back as "<Skip>".
                this.TableColumn = value?.ColumnName;
            }
        }

        public string DataType => WrappedObject.DataType;

        public ParameterSource Source => WrappedObject.Source;

        public bool IsRevisionParameter
        {
            get { return WrappedObject.IsRevisionParameter; }
            set
            {
                if(this.IsRevisionParameter == value)
                {
                    return;
                }

                WrappedObject.IsRevisionParameter = value;
                NotifyPropertyChanged("IsRevisionParameter");
            }
        }

        public bool IsIncluded => WrappedObject.IsIncluded;
        public bool CanEditIsRevisionParameter
        {
            get
            {
                // For "ID" the flag follows the TableColumn choice instead; excluded mappings are
                // never editable.
                return IsIncluded && this.ComponentParameter != "ID";
            }
        }

        public bool IsRequired => WrappedObject.IsRequired;

        /// <summary>
        /// Refreshes five bindings; DataType, IsRevisionParameter, TableColumnInfo and
        /// CanEditIsRevisionParameter are not re-announced here.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(ComponentParameter));
            NotifyPropertyChanged(nameof(TableColumn));
            NotifyPropertyChanged(nameof(IsIncluded));
            NotifyPropertyChanged(nameof(Source));
            NotifyPropertyChanged(nameof(IsRequired));
        }

        public void Remove()
        {
            // Removes by parameter name on the mapper; the wrapper stays in its collection until
            // DataSourceTableDataObject.ParameterMappings is read again and rebuilt.
            TableMapper.RemoveComponentParameterMapping(ComponentParameter);
        }

        public System.Collections.Generic.IEnumerable<IParameterMappingWrapper> Wrappers { get; }
    }
}
