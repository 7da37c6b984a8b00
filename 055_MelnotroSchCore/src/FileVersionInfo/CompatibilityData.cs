/*
 * Holds one compatibility record (a Guid, a minor version, a release version string, a
 * compatibility type and a message) and converts it to and from a pipe-separated "Name=Value"
 * string. ToString writes the five fields in a fixed order, with the enum as its integer value.
 * The string constructor parses such a string back and throws ArgumentException when any field
 * fails to process.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using System;
using System.Text;


namespace Melnotro.Sch.Core.FileVersionInfo
{
    public class CompatibilityData
    {
        public Guid Guid { get; private set; }
        public int MinorVersion { get; private set; }
        public string Message { get; private set; }
        public string ReleaseVersion { get; private set; }
        public CompatibilityType CompatibilityType { get; private set; }

        private const string GuidParam = "Guid";
        private const string MinorVersionParam = "MinorVersion";
        private const string ReleaseVersionParam = "ReleaseVersion";
        private const string CompatibilityTypeParam = "CompatibilityType";
        private const string MessageParam = "Message";

        public CompatibilityData(Guid guid, int minorVersion, string releaseVersion, CompatibilityType compatibilityType, string message)
        {
            Guid = guid;
            MinorVersion = minorVersion;
            ReleaseVersion = releaseVersion;
            CompatibilityType = compatibilityType;
            Message = message;
        }

        /// <summary>
        /// Parses a string in the format ToParameters writes; if FromParameters reports a failure
        /// it throws, and the message includes the raw input.
        /// </summary>
        public CompatibilityData(string parameters)
        {
            if (!FromParameters(parameters))
            {
                throw new ArgumentException("Can not parse parameters: [" + parameters + "]");
            }
        }

        /// <summary>
        /// Writes the fields in the order Guid, MinorVersion, ReleaseVersion, CompatibilityType,
        /// Message, with '|' after each field except the last, so Message ends the string.
        /// </summary>
        private string ToParameters()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("{0}={1}|", GuidParam, Guid));
            sb.Append(string.Format("{0}={1}|", MinorVersionParam, MinorVersion));
            sb.Append(string.Format("{0}={1}|", ReleaseVersionParam, ReleaseVersion));
            sb.Append(string.Format("{0}={1}|", CompatibilityTypeParam, (int)CompatibilityType));
            sb.Append(string.Format("{0}={1}", MessageParam, Message));
            return sb.ToString();
        }

        private bool FromParameters(string parameters)
        {
            // res starts true and is ANDed with every Process result, so a single failing field
            // makes the whole parse fail.
            bool res = true;
            var paramDict = ParameterUtils.ParseParametersStateString(parameters);

            // The lambda also ANDs Guid.TryParse's result into res, so an unparsable Guid fails
            // the parse even when Process itself succeeds; in that case Guid is set to Guid.Empty.
            res &= ParameterUtils.Process(paramDict, GuidParam, v => { res &= Guid.TryParse(v, out var res1); Guid = res1; });
            res &= ParameterUtils.Process(paramDict, MinorVersionParam, (int v) => MinorVersion = v);
            res &= ParameterUtils.Process(paramDict, ReleaseVersionParam, v => ReleaseVersion = v);
            // The integer is cast to CompatibilityType with no check that it names a defined
            // member.
            res &= ParameterUtils.Process(paramDict, CompatibilityTypeParam, (int v) => CompatibilityType = (CompatibilityType)v);
            res &= ParameterUtils.Process(paramDict, MessageParam, v => Message = v);
            return res;
        }

        public override string ToString()
        {
            return ToParameters();
        }
    }
}
