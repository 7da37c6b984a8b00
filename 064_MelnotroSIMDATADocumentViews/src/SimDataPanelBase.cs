/*
 * Empty BasePanel subclass that SimDataPanelView derives from.
 */
using Melnotro.Views.Common;

namespace Melnotro.SimData.DocumentViews
{
	public class SimDataPanelBase : BasePanel
	{
	}
}
