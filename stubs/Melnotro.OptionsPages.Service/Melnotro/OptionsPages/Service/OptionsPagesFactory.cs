// Stand-in for the host's Melnotro.OptionsPages.Service.OptionsPagesFactory: the host's own options pages are not rebuilt, so it makes none.
using RT_ClientServerInterface;

namespace Melnotro.OptionsPages.Service
{
    public class OptionsPagesFactory : IOptionsPageFactory
    {
        public IOptionsPage CreateOptionsPage(string serverName, string optionsPageName, IOptionPageActions optionPageActions) => null;
    }
}
