/*
 * Exposes a PartDataSourceTable to the properties editor, with PlmInstanceId as its one editable
 * value.
 */
using JetBrains.Annotations;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using ComponentSync.Core.Configuration;

namespace InteractiveProperties.Providers.ComponentSync.DataModel
{
    public class PartDataSourceTableDataObject : BaseDataObject
    {
        public PartDataSourceTableDataObject(PartDataSourceTable dataSourceTable)
        {
            DataSourceTable = dataSourceTable;
        }

        public override DataObjectDomain GetDomain()
        {
            return (DataObjectDomain)(-1);
        }

        public PartDataSourceTable DataSourceTable { get; }

        public string PlmInstanceId
        {
            get { return this.DataSourceTable.PlmInstanceId; }
            set
            {
                // Writes straight onto the table object, so anything else holding that table sees
                // the change, then notifies whether or not the value differed.
                this.DataSourceTable.PlmInstanceId = value;
                OnPropertyChanged(nameof(PlmInstanceId));
            }
        }
    }
}
