/*
 * Reports a global power object whose scope is reduced to local by a port. The port supplies the
 * display system, and both locations are formatted in it. The port also supplies the document
 * path. The affected objects are the connection, the port and the power object, in that order.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class PowerObjectScopeChange : BaseViolation
    {
        private readonly ConnectionLink connection;
        private readonly Port port;
        private readonly PowerObject powerObject;

        public PowerObjectScopeChange(ConnectionLink connection, Port port, PowerObject powerObject) : 
            base(TErrorKind.GLOBAL_POWER_PORT_SCOPE_CHANGE, TConnectionCode.PRI_NONE, TConnectionCode.PRI_NONE)
        {
            this.connection = connection;
            this.port = port;
            this.powerObject = powerObject;
        }

        public override string Description()
        {
            var powerObjectName = powerObject.GetName();
            // One display system, the port's, formats both the power object's location and the
            // port's location.
            var displaySystem = port.GetSchematicDisplaySystem();
            var powerObjectLocation = GetLocationInCorrectForm(powerObject.Location, displaySystem);
            var portLocation = GetLocationInCorrectForm(port.Location, displaySystem);
            return "Global Power-Object " + powerObjectName + " at " + powerObjectLocation +
                   " has been reduced to local level by presence of port at " + portLocation;
        }

        public override string DocumentPath()
        {
            return port.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // Builds a new array on each access, always in the order connection, port, power
                // object.
                return new CoreObject[] {connection, port, powerObject};
            }
        }
    }
}
