// Stand-in for the program's Melnotro.Edp.Search.Common.View.Properties.Resources: the texts the callers read.
namespace Melnotro.Edp.Search.Common.View.Properties
{
    public static class Resources
    {
        public static string All => "All";
    }
}
