// Stand-in for DevExpress.Xpf.Grid.Native.IDataViewHitInfo: what lies under the mouse in a view.
namespace DevExpress.Xpf.Grid.Native
{
    public interface IDataViewHitInfo
    {
    }
}
