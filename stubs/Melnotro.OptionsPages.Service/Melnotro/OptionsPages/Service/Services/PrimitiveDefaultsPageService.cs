// Stand-in for the host's Melnotro.OptionsPages.Service.Services.PrimitiveDefaultsPageService: the primitive-defaults options page service the panel registers.
using Melnotro.OptionsPages.Service.Interfaces;

namespace Melnotro.OptionsPages.Service.Services
{
    public class PrimitiveDefaultsPageService : IPrimitiveDefaultsOptionsPageService
    {
    }
}
