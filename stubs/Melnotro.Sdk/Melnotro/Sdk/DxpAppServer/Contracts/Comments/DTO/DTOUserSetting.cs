// Stand-in for the comments service's DTO Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.DTOUserSetting.

namespace Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO
{
    public class DTOUserSetting
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
