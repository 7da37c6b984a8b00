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
        /// A port whose arrow style is none of the eight the editor rotates and mirrors (an
        /// importer may set any value) gets the default style, so its ends can be placed.
        /// </summary>
        public void FixStyleOfPorts()
        {
            foreach (var port in sheet.GetObjects<ISchDataPort>())
            {
                if (!Enum.IsDefined(typeof(TPortArrowStyle), (TPortArrowStyle)port.GetStyle()))
                {
                    port.SetStyle(TPortArrowStyle.eNoArrow);
                }
            }
        }
    }
}
