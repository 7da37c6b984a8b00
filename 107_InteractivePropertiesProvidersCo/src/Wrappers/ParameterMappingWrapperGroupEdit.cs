/*
 * Presents several parameter mapping wrappers as one editable item. Each getter asks the base
 * class's GetPropertyValue for the combined value of the wrapped items. Each setter passes the
 * assignment to SetValue for the wrapped items, then raises the group's own notification under the
 * same property name. Read-only values such as Source, DataType, IsRequired, IsIncluded and
 * CanEditIsRevisionParameter go through the same combining step. Removal and the wrapper list are
 * delegated to the base class.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using ComponentSync.Server.Mapping;

namespace InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers
{
    public class ParameterMappingWrapperGroupEdit
        : WrapperGroupEditBase<IParameterMappingWrapper>, IParameterMappingWrapper
    {
        public ParameterMappingWrapperGroupEdit(IEnumerable<IParameterMappingWrapper> wrappers,
            IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, analyticsService)
        {
        }

        public ParameterMappingWrapperGroupEdit(IEnumerable<IParameterMappingWrapper> wrappers,
            IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, viewModel, analyticsService)
        {
        }

        public void NotifyPropertiesChanged()
        {
        }

        public ParameterSource Source => GetPropertyValue(p => p.Source);

        public string ComponentParameter
        {
            get { return GetPropertyValue(p => p.ComponentParameter); }
            set
            {
                SetValue(p => p.ComponentParameter = value);
                OnPropertyChanged(nameof(ComponentParameter));
            }
        }
        public string TableColumn
        {
            get { return GetPropertyValue(p => p.TableColumn); }
            set
            {
                // Each wrapper applies its own "<Skip>" translation and, for an "ID" parameter,
                // updates its revision flag; the group itself raises only TableColumn, not
                // IsRevisionParameter.
                SetValue(p => p.TableColumn = value);
                OnPropertyChanged(nameof(TableColumn));
            }
        }
        public TableColumnInfo TableColumnInfo
        {
            get { return GetPropertyValue(p => p.TableColumnInfo); }
            set
            {
                // The same TableColumnInfo instance is handed to every wrapper; each wrapper only
                // reads its ColumnName, so sharing it ties nothing between them.
                SetValue(p => p.TableColumnInfo = value);
                OnPropertyChanged(nameof(TableColumnInfo));
            }
        }
        public bool IsRequired => GetPropertyValue(p => p.IsRequired);

        public string DataType => GetPropertyValue(p => p.DataType);
        public bool IsRevisionParameter
        {
            get { return GetPropertyValue(p => p.IsRevisionParameter); }
            set
            {
                SetValue(p => p.IsRevisionParameter = value);
                OnPropertyChanged(nameof(IsRevisionParameter));
            }
        }

        public bool IsIncluded => GetPropertyValue(p => p.IsIncluded);

        public bool CanEditIsRevisionParameter => GetPropertyValue(p => p.CanEditIsRevisionParameter);

        /// <summary>
        /// Explicit implementations route the interface members to the base class's Wrappers and
        /// Remove.
        /// </summary>
        IEnumerable<IParameterMappingWrapper> IWrapperGroupEdit<IParameterMappingWrapper>.Wrappers => Wrappers;
        void IWrapperGroupEdit.Remove()
        {
            base.Remove();
        }
    }
}
