/*
 * Two display modes, Panel and Dialog; Default and DisplayMode_Normal are both aliases of Panel.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts.Common;

public enum DisplayMode
{
    Panel,
    Dialog,
    Default = Panel,
    DisplayMode_Normal = Panel
}
