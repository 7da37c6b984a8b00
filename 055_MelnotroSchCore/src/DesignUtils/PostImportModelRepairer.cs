using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// Repairs a sheet read from an imported design so that it matches what the editor makes.
    /// </summary>
    public class PostImportModelRepairer
    {
        private readonly ISchDataSheet sheet;

        public PostImportModelRepairer(ISchDataSheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>
        /// The sheet's own parameters are document properties, not text to show on it.
        /// </summary>
        public void HideParametersOnSheet()
        {
            foreach (var parameter in sheet.GetParameters())
            {
                parameter.SetIsHidden(true);
            }
        }

        /// <summary>
        /// Ports with an arrow style the editor does not rotate or mirror get the style of the same
        /// arrows that it does.
        /// </summary>
        public void FixStyleOfPorts()
        {
            foreach (var port in sheet.GetObjects<ISchDataPort>())
            {
                switch ((TPortArrowStyle)port.GetStyle())
                {
                    case TPortArrowStyle.eRightLeft:
                        port.SetStyle(TPortArrowStyle.eLeftRight);
                        break;
                    case TPortArrowStyle.eTopDown:
                        port.SetStyle(TPortArrowStyle.eTop);
                        break;
                    case TPortArrowStyle.eDown:
                        port.SetStyle(TPortArrowStyle.eBottom);
                        break;
                    case TPortArrowStyle.eDownUp:
                    case TPortArrowStyle.eTopDownUp:
                        port.SetStyle(TPortArrowStyle.eTopBottom);
                        break;
                }
            }
        }
    }
}
