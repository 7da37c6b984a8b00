// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataProviders.IDataProvider: where a constraints document's data is kept.
namespace Melnotro.ConstraintsManager.Abstractions.DataProviders
{
    public interface IDataProvider
    {
        /// <summary>True once the document's constraints have been saved.</summary>
        bool HasSavedData { get; }

        /// <summary>The board the document's rules belong to (an RT_PCB.IPCB_Board).</summary>
        object DataSource { get; }
    }
}
