// Stand-in for the Altimade contracts' Melnotro.Altimade.Contracts.Model.IProjectInfo: the project a page is about.
namespace Melnotro.Altimade.Contracts.Model
{
    public interface IProjectInfo
    {
    }
}
