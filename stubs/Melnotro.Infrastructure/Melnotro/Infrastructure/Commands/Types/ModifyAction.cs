// Stand-in for the host's Melnotro.Infrastructure.Commands.Types.ModifyAction: how a command changes an item.
namespace Melnotro.Infrastructure.Commands.Types
{
    public enum ModifyAction
    {
        Remove
    }
}
