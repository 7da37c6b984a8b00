using System.Threading.Tasks;
using ComponentSync.Core.Configuration;

namespace ComponentSync.Server.Mapping
{
    public interface IDataMapper
    {
        /// <summary>
        /// Gives a table just added its default mapping.
        /// </summary>
        Task AutoMapTableAsync(DataSourceTable table);
    }
}
