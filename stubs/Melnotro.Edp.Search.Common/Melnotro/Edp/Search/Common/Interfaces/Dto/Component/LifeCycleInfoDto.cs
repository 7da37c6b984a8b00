// Stand-in for the shared search DTO Melnotro.Edp.Search.Common.Interfaces.Dto.Component.LifeCycleInfoDto.
namespace Melnotro.Edp.Search.Common.Interfaces.Dto.Component
{
    public class LifeCycleInfoDto
    {
        public string Hrid { get; set; }

        public uint Color { get; set; }
    }
}
