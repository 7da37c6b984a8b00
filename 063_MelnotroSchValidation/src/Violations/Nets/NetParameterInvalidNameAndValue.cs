/*
 * Reports an invalid net-parameter name or value on one parameter set, with the error kind
 * choosing which word appears in the message. The parameter set supplies the location, display
 * system, document path and the single affected object.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class NetParameterInvalidNameAndValue : BaseViolation
    {
        private readonly ParameterSetBase parameterSetBase;

        public NetParameterInvalidNameAndValue(TErrorKind errorKind, ParameterSetBase parameterSetBase) : base(errorKind, TConnectionCode.PRI_NONE, TConnectionCode.PRI_NONE)
        {
            this.parameterSetBase = parameterSetBase;
        }

        /// <summary>
        /// Maps the error kind to the word used in the message. Any kind other than these two
        /// yields a placeholder word rather than an exception.
        /// </summary>
        private string GetViolationTypeString()
        {
            switch (ErrorKind)
            {
                case TErrorKind.INVALID_NET_PARAMETER_NAME:
                    return "name";
                case TErrorKind.INVALID_NET_PARAMETER_VALUE:
                    return "value";
                default:
                    return "<error type>";
            }
        }
        
        public override string Description()
        {
            var violationTypeString = GetViolationTypeString();
            var displaySystem = parameterSetBase.GetSchematicDisplaySystem();
            var parameterLocationString = GetLocationInCorrectForm(parameterSetBase.Location, displaySystem);
            return "Invalid net-parameter " + violationTypeString + " at " + parameterLocationString;
        }

        public override string DocumentPath()
        {
            return parameterSetBase.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // Builds a new one-element array on every access.
                return new[] { parameterSetBase };
            }
        }
    }
}
