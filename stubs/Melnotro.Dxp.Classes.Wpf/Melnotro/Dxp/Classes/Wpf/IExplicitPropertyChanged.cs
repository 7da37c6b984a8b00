// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.IExplicitPropertyChanged: a row that outside code can make announce a change.
namespace Melnotro.Dxp.Classes.Wpf
{
    public interface IExplicitPropertyChanged
    {
        void RaisePropertyChanged(string propertyName = null);
    }
}
