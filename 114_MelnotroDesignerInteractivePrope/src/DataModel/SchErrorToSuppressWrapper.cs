/*
 * Holds a violation type string together with its report level and that level's label, and
 * optionally a connection code. Whether a connection code was given decides IsErrorKind.
 */
using RT_ClientServerInterface;
using RT_Workspace;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchErrorToSuppressWrapper : BaseWrapper
    {
        /// <summary>
        /// The cast makes the base call take the string as an object, so the string is stored as
        /// the wrapped object that ViolationType reads back.
        /// </summary>
        public SchErrorToSuppressWrapper(string wrappedObject, TErrorLevel reportMode, string reportModeText) 
            : base((object)wrappedObject)
        {
            ReportMode = reportMode;
            ReportModeText = reportModeText;
        }

        public SchErrorToSuppressWrapper(string wrappedObject, TErrorLevel reportMode, string reportModeText, string connectionCode) 
			: this(wrappedObject, reportMode, reportModeText)
        {
            ConnectionCode = connectionCode;
        }

        /// <summary>
        /// True when no connection code was given, as with the three-argument constructor or a null
        /// code passed to the four-argument one.
        /// </summary>
        public bool IsErrorKind
        {
            get { return ConnectionCode == null; }
        }

        public string ConnectionCode { get; }
        public string ViolationType
        {
            get { return WrappedObject as string; }
        }
        public TErrorLevel ReportMode { get; }
        public string ReportModeText { get; }
    }
}
